// Stand-in for the Vungle rewarded-video SDK: an ad is always available, plays at once, shows
// nothing and reports a completed view, so the game goes on as after a watched video.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    public static event Action<bool> adPlayableEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string> onLogEvent;
    public static int PlayedCount { get; private set; }

    public static void init(string androidAppId, string iosAppId, string winAppId) { }
    public static bool isAdvertAvailable() => true;
    public static void setSoundEnabled(bool isEnabled) { }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        PlayedCount++;
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
        adPlayableEvent?.Invoke(true);
    }
}
