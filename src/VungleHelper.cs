/*
 * Wraps the Vungle ad SDK in one persistent component. Start initialises the SDK with per-platform
 * IDs from Config and subscribes to its events. Those events cache ad availability and forward to
 * the optional OnAdEnableAction and OnAdFinishAction callbacks. PlayAd queries the SDK directly
 * before showing an ad.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VungleHelper : MonoBehaviour
{
    public static VungleHelper Instance;
    public Action OnAdEnableAction;
    public Action OnAdFinishAction;
    private bool vungleEnable;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {

        Vungle.init(Config.Vungle_AndroidId, Config.Vungle_iOSId, Config.Vungle_WpId);

        Vungle.adPlayableEvent += Vungle_adPlayableEvent;
        Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
        Vungle.onLogEvent += Vungle_onLogEvent;
    }

    void Vungle_onLogEvent(string message)
    {
    }

    void Vungle_onAdFinishedEvent(AdFinishedEventArgs args)
    {
        if (OnAdFinishAction != null)
        {
            OnAdFinishAction();
        }
    }

    void Vungle_adPlayableEvent(bool playable)
    {
        // Cached so AdPlayable answers without querying the SDK.
        vungleEnable = playable;
        Debug.Log("#### Vungle enable:" + playable);
        if (OnAdEnableAction != null)
        {
            OnAdEnableAction();
        }
    }

    public bool AdPlayable()
    {
        return vungleEnable;
    }

    public bool PlayAd(string reason = "")
    {
        var enable = Vungle.isAdvertAvailable();
        vungleEnable = enable;
        if (vungleEnable)
        {
            Dictionary<string, object> options = new Dictionary<string, object>();
            options["orientation"] = 6;
            // Ad sound follows the game's sound setting each time.
            Vungle.setSoundEnabled(Assets.Scripts.Data.CommonSetting.Instance.IsSound);

            Debug.Log("Show vungle ad");
            Vungle.playAdWithOptions(options);
        }
        // Cleared even after an ad plays, so AdPlayable reports false until the next playable
        // event; the return value still gives the availability checked above.
        vungleEnable = false;
        return enable;
    }
}
