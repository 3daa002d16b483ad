/*
 * Sends analytics events through AppsFlyer. Awake keeps the first instance in Init and destroys
 * the GameObjects of later ones. Start configures the SDK with the key and the Android package
 * name, then caches the AppsFlyer ID. Each tracking method maps a game-state value to an event
 * name from GameTrackEvents and sends it with empty parameters only when a name matched. TrackIAP
 * and TrackStyleEvent are the only methods that add parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Data;

public class AppsFlyerScript : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake. Later instances destroy their own GameObject in Awake.
    /// </summary>
    public static AppsFlyerScript Init;
    public string AppsFlyerID { get; set; }

    private bool isSendToken = false;

    // Make sure we only load one game controller during the game
    void Awake()
    {
        if (Init == null)
        {
            Init = this;
        }
        else if (Init != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        AppsFlyer.setAppsFlyerKey(Config.AppsflyerKey);
        AppsFlyer.setAppID(UnityUtilities.Android.AndroidPackageManager.GetPackageName());
        AppsFlyer.init(Config.AppsflyerKey, "AppsFlyerTrackerCallbacks");
        AppsFlyer.setIsDebug(false);

        // Called after init so that AppsFlyerID is filled in once Start has run.
        GetUniqueID();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetUserID(string id)
    {
        // Null or empty IDs are ignored, so an existing customer ID is not overwritten with a
        // blank.
        if (string.IsNullOrEmpty(id))
            return;

        AppsFlyer.setCustomerUserID(id);
    }

    public void GetUniqueID()
    {
        AppsFlyerID = AppsFlyer.getAppsFlyerId();
    }

    public void ValidateReceipt(string productIdentifier, string price, string currency, string transactionId)
    {
    }

    /// <summary>
    /// The currency is always USD, and the price string is passed through unchanged. For example, a
    /// count of 2 with a price of "1.99" sends af_quantity "2" and af_revenue "1.99".
    /// </summary>
    public void TrackIAP(string id, int count, string price)
    {
        Dictionary<string,string> customParams = new Dictionary<string,string>();
        customParams.Add("af_currency", "USD");
        customParams.Add("af_revenue", price);
        customParams.Add("af_quantity", count.ToString());
        AppsFlyer.trackRichEvent("af_purchase", customParams);
    }

    //screen
    public void TrackScreenSetting()
    {
        string eventName = string.Empty;

        // A setting of 1 maps to the vertical event and 2 to the horizontal one. Any other value
        // sends nothing.
        if (CommonSetting.Instance.ScreenOrientation == 1)
        {
            eventName = GameTrackEvents.ScreenV;
        }
        else if (CommonSetting.Instance.ScreenOrientation == 2)
        {
            eventName = GameTrackEvents.ScreenH;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string,string>());
        }
    }

    public void TrackScreenChange()
    {
        string eventName = string.Empty;

        Debug.Log("Track Screen Change");

        // Orientations 1 and 2 count as vertical, and 3 and 4 as horizontal. Any other value, such
        // as 0, sends nothing.
        if (DeviceChange.orientation == 1 || DeviceChange.orientation == 2)
        {
            //V
            eventName = GameTrackEvents.ScreenV;
        }
        else if (DeviceChange.orientation == 3 || DeviceChange.orientation == 4)
        {
            //H
            eventName = GameTrackEvents.ScreenH;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }
    }

    public void TrackScreenLockIcon()
    {
        AppsFlyer.trackRichEvent(GameTrackEvents.ScreenLock, new Dictionary<string, string>());
    }

    public void TrackGameStart()
    {
        // Sends up to two events, one for the card mode and one for the score mode. For example,
        // cardMode 3 with scoreMode 2 sends Draw3 and then ClassicScore.
        string eventName = string.Empty;

        //draw
        if (GameData.Instance.cardMode == 1)
        {
            eventName = GameTrackEvents.Draw1;
        }
        else if (GameData.Instance.cardMode == 3)
        {
            eventName = GameTrackEvents.Draw3;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }

        //score
        eventName = string.Empty;
        if (GameData.Instance.scoreMode == 2)
        {
            eventName = GameTrackEvents.ClassicScore;
        }
        else if (GameData.Instance.scoreMode == 3)
        {
            eventName = GameTrackEvents.VegasScore;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }

    }

    //daily challenge play date count: 1,2,3,5,7,10,20,30
    public void TrackChallengeDateCount()
    {
        string eventName = string.Empty;

        // Only exact milestone counts send an event. For example, 5 play dates sends Daily5, but 4
        // sends nothing.
        if (GameData.Instance.DailyChallenge)
        {
            switch (PlayerData.Instance.DailyChallengePlayDateCounts.Count)
            {
                case 1: eventName = GameTrackEvents.Daily1; break;
                case 2: eventName = GameTrackEvents.Daily2; break;
                case 3: eventName = GameTrackEvents.Daily3; break;
                case 5: eventName = GameTrackEvents.Daily5; break;
                case 7: eventName = GameTrackEvents.Daily7; break;
                case 10: eventName = GameTrackEvents.Daily10; break;
                case 20: eventName = GameTrackEvents.Daily20; break;
                case 30: eventName = GameTrackEvents.Daily30; break;
            }
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }
    }


    public void TrackLoginEvent()
    {
        string eventName = string.Empty;

        // The total and streak counts are checked independently. For example, a total of 7 with a
        // line count of 3 sends LoginTotal7 and LoginLine3; a count of 1 sends nothing.
        switch (PlayerData.Instance.LoginTotalCount)
        {
            case 2: eventName = GameTrackEvents.LoginTotal2; break;
            case 3: eventName = GameTrackEvents.LoginTotal3; break;
            case 5: eventName = GameTrackEvents.LoginTotal5; break;
            case 7: eventName = GameTrackEvents.LoginTotal7; break;
            case 10: eventName = GameTrackEvents.LoginTotal10; break;
            case 14: eventName = GameTrackEvents.LoginTotal14; break;
            case 30: eventName = GameTrackEvents.LoginTotal30; break;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }

        eventName = string.Empty;
        switch (PlayerData.Instance.LoginLineCount)
        {
            case 2: eventName = GameTrackEvents.LoginLine2; break;
            case 3: eventName = GameTrackEvents.LoginLine3; break;
            case 5: eventName = GameTrackEvents.LoginLine5; break;
            case 7: eventName = GameTrackEvents.LoginLine7; break;
        }

        if (!string.IsNullOrEmpty(eventName))
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
        }
    }

    /// <summary>
    /// event track
    /// </summary>
    /// <param name="eventName"></param>
    public void TrackGameEvent(string eventName)
    {
        AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
    }

    /// <summary>
    /// event track by style type
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="style"></param>
    public void TrackStyleEvent(string eventName, int style)
    {
        // The style is sent as the string parameter "style"; for example, 2 becomes "2".
        AppsFlyer.trackRichEvent(
            eventName,
            new Dictionary<string, string>()
            {
                {"style",style.ToString()},
            });
    }
}
