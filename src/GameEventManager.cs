using System;
using Assets.Scripts.Data;

/// <summary>
/// Game events that the achievements follow: a win, and a game given up while it was being played.
/// </summary>
public static class GameEventManager
{
    public static Action<WinEventData> OnGameSuccess;
    public static Action OnGameLose;

    /// <summary>
    /// Called when the game in hand is left for another: one still being played counts as lost.
    /// </summary>
    public static void CheckOnGameLose(GameState state)
    {
        if (state == GameState.Playing && OnGameLose != null)
        {
            OnGameLose();
        }
    }
}
