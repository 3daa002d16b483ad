/*
 * Acts as the app's root behaviour. On start it sets up tweening, resources and an audio source,
 * updates the daily login streak, records a finished winning game into the stored high scores,
 * best times, best step counts and win tallies, then opens the game page and resets notifications.
 * Pausing saves every data store and schedules a daily reminder; resuming checks the day again,
 * along with ad-removal expiry and clock sync. A banner-config download and a one-second timeout
 * race through the shared bannerRequest flag, and whichever finishes first loads the main scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityUtilities;
using UnityUtilities.Android;
using Beebyte.Obfuscator;
using UnityEngine.Networking;
using System;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Component;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using Language;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using Assets.Scripts;

namespace Assets.Scripts
{

    public class GameRoot : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake without a duplicate check, so the most recently awakened GameRoot is the
        /// one other code reaches.
        /// </summary>
        public static GameRoot Instance { get; private set; }

        [HideInInspector]
        public AudioSource AudioSound;

        public static int PauseAdInterval = 1;

        public static float PauseAdDelay = 1.0f;

        public static int PropAdInterval = 3;

        public static float PropAdDelay = 1.0f;

        private float OriginWidth;
        private float OriginHeight;

        /// <summary>
        /// Shared by BannerRequest and BannerRequestTimeOut so that only the first of them to
        /// finish acts and loads the scene.
        /// </summary>
        private bool bannerRequest = false;

        private void Awake()
        {
            Instance = this;
            Application.targetFrameRate = 60;

            // Placeholder 4 is filled with the screen height and 5 with the width, so a 1080x1920
            // portrait screen logs as "1920*1080".
            string message = string.Format("Version: {0}\nDeviceNo: {1}\nDeviceModel: {2}\nUtcNow: {3}\nScreen: {4}*{5}",
                AndroidPackageManager.GetAppVersion(),
                SystemInfo.deviceUniqueIdentifier,
                SystemInfo.deviceModel,
                System.DateTime.UtcNow,
                Screen.height,
                Screen.width);

            Debug.Log(message);
        }

        protected void Start()
        {
            // DOTween and the resource tables are initialised before anything below that may tween
            // or load assets.
            DOTween.Init();
            Assets.Scripts.Util.Res.Intial();

            ParticleEleContainerData.Intial();

            // The AudioSource lives on a new child object and is used by PlayOneShot and
            // StopCurAudio.
            var audiogo = gameObject.AddGo("AudioManager");
            AudioSound = audiogo.AddComponent<AudioSource>();

            //new day
            IsNewDay();
            CommonSetting.Instance.LaunchCount++;
            PlayerData.Instance.LaunchCountForSpider++;
            // A Win state left from the previous session is recorded here once and then switched
            // to LevelClear at the end of this block, so later code does not treat it as a fresh
            // win.
            if (GameData.Instance.state == GameState.Win)
            {
                if (GameData.Instance.scoreMode == 2)
                {
                    // The time bonus uses integer division: a win in 350 seconds adds 700000 / 350
                    // = 2000 points, and a slower win earns less.
                    GameData.Instance.score += 700000 / GameData.Instance.playTotalTime;

                    // StartGameDrawStatue picks the table: 1 updates the one-card records and 3
                    // updates the three-card records. Any other value updates no record.
                    if (GameData.Instance.StartGameDrawStatue == 1)
                    {
                        if(GameData.Instance.score > PlayerData.Instance.OneCardStandardHighScore)
                        {
                            PlayerData.Instance.OneCardStandardHighScore = GameData.Instance.score;
                        }
                    }
                    else if (GameData.Instance.StartGameDrawStatue == 3)
                    {
                        if (GameData.Instance.score > PlayerData.Instance.ThreeCardsStandardHighScore)
                        {
                            PlayerData.Instance.ThreeCardsStandardHighScore = GameData.Instance.score;
                        }
                    }
                }
                else if (GameData.Instance.scoreMode == 3)
                {
                    if (GameData.Instance.StartGameDrawStatue == 1)
                    {
                        if (GameData.Instance.score > PlayerData.Instance.OneCardVegasHighScore)
                        {
                            PlayerData.Instance.OneCardVegasHighScore = GameData.Instance.score;
                        }
                    }
                    else if (GameData.Instance.StartGameDrawStatue == 3)
                    {
                        if (GameData.Instance.score > PlayerData.Instance.ThreeCardsVegasHighScore)
                        {
                            PlayerData.Instance.ThreeCardsVegasHighScore = GameData.Instance.score;
                        }
                    }
                }

                //update best time
                if (GameData.Instance.StartGameDrawStatue == 1)
                {
                    // A stored best time of 0 means no record yet, so the first win always sets
                    // it.
                    if (PlayerData.Instance.OneCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.OneCardBestTime)
                    {
                        PlayerData.Instance.OneCardBestTime = GameData.Instance.playTotalTime;
                    }
                }
                else if (GameData.Instance.StartGameDrawStatue == 3)
                {
                    if (PlayerData.Instance.ThreeCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.ThreeCardBestTime)
                    {
                        PlayerData.Instance.ThreeCardBestTime = GameData.Instance.playTotalTime;
                    }
                }

                //update best step
                if (GameData.Instance.StartGameDrawStatue == 1)
                {
                    // Step records follow the same rule: 0 means unset, and otherwise only a lower
                    // step count replaces the record.
                    if (PlayerData.Instance.OneCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.OneCardBestStep)
                    {
                        PlayerData.Instance.OneCardBestStep = GameData.Instance.steps;
                    }
                }
                else if (GameData.Instance.StartGameDrawStatue == 3)
                {
                    if (PlayerData.Instance.ThreeCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.ThreeCardBestStep)
                    {
                        PlayerData.Instance.ThreeCardBestStep = GameData.Instance.steps;
                    }
                }

                if (GameData.Instance.StartGameDrawStatue == 1)
                {
                    PlayerData.Instance.OneCardWinStreak++;
                }else if(GameData.Instance.StartGameDrawStatue == 3)
                {
                    PlayerData.Instance.ThreeCardWinStreak++;
                }

                // Won counts are chosen by cardMode, while the win streaks above are chosen by
                // StartGameDrawStatue.
                if (GameData.Instance.cardMode == 1)
                {
                    PlayerData.Instance.OneCardWonCounts++;
                }else if(GameData.Instance.cardMode == 3)
                {
                    PlayerData.Instance.ThreeCardsWonCounts++;
                }

                //reset 
                GameData.Instance.state = GameState.LevelClear;
            }

            // Runs as a coroutine, so the ad-removal check happens at least one frame later.
            StartCoroutine(RefreshRemoveAd());

            // Banner display is switched off on every start and can only be turned on again by
            // BannerRequest.
            CommonSetting.Instance.ShowBanner = false;

            NewGamePage.Instance.GamePageStart();
            // Cancelling first clears any reminder scheduled on the last pause; NotificationInit
            // then turns notifications on if the user has never set them.
            CancelNotification();
            NotificationInit();
        }

        IEnumerator BannerRequest()
        {
            //轉址連結 檔名1 _1 _結果(100%)    
            WWW www = new WWW("https://ads-config.example/solitairead/solitaireAd.xml");

            yield return www;

            // The result is used only if the download succeeded and the timeout has not already
            // claimed bannerRequest. After a failed download nothing happens here and the timeout
            // loads the scene.
            if (string.IsNullOrEmpty(www.error) && !bannerRequest)
            {
                bannerRequest = true;

                // The response is read as underscore-separated fields. The first is an on/off
                // flag, and the second is a percentage used only when the flag is 1.
                var strArr = www.text.Split('_');
                int isOpen = int.Parse(strArr[0]);
                if (isOpen == 1)
                {
                    var countPercent = int.Parse(strArr[1]);

                    // UpdateBanner makes the random roll happen only once. With "1_30", the first
                    // successful run shows banners with a 30% chance, and later runs keep that
                    // result.
                    if (!CommonSetting.Instance.UpdateBanner)
                    {
                        CommonSetting.Instance.UpdateBanner = true;
                        CommonSetting.Instance.ShowBanner = UnityEngine.Random.Range(0, 100) < countPercent;
                    }
                }
                else
                {
                    CommonSetting.Instance.ShowBanner = false;
                }

                EndBannerRequest();
            }
        }

        IEnumerator BannerRequestTimeOut()
        {
            yield return new WaitForSeconds(1f);

            // After one second, if the download has not finished, this claims the flag and loads
            // the scene instead.
            if (!bannerRequest)
            {
                bannerRequest = true;

                StopCoroutine(BannerRequest());

                EndBannerRequest();
            }
        }

        void EndBannerRequest()
        {
            SceneManager.LoadScene("NewMain");
        }

        public void SendLoginInfo()
        {
            WWWForm form = new WWWForm();
            form.AddField("PackageId", GetPackageName());
            // ServerId reports whether banners are enabled, as "1" or "0".
            form.AddField("ServerId", CommonSetting.Instance.ShowBanner == true ? "1" : "0");
            form.AddField("UserId", CommonSetting.Instance.UserId);
            form.AddField("Lang", Application.systemLanguage.ToString());
            form.AddField("Brand", SystemInfo.deviceName);
            form.AddField("OsVersion", SystemInfo.operatingSystem);
            form.AddField("Resolution", Screen.width + "x" + Screen.height);
            form.AddField("Version", UnityUtilities.Android.AndroidPackageManager.GetAppVersion());

            //Report
            StartCoroutine(Report2WWWUpload("Login", form));
        }

        public string GetPackageName()
        {
            return "com.melrarel.games.solitaire";
        }

        private IEnumerator Report2WWWUpload(string table, WWWForm form)
        {
            // The table name is added to the report endpoint path. The form is posted and the
            // request is disposed once it finishes, whatever the result.
            var request = new WWW("http://reports.example/v1/" + table, form);
            yield return request;
            request.Dispose();
        }

        void OnApplicationFocus(bool focusStatus)
        {
        }

        void OnApplicationPause(bool pauseStatus)
        {
            Debug.Log("On Application Pause: " + pauseStatus);

            // The share status is checked on both pause and resume.
            PELDEFENNativeShare.Instance.CheckShareStatus();

            if (pauseStatus)
            {
                //save game data
                DataSave();
                // The pause moment is stored as local ticks so that the resume branch can measure
                // how long the app was away.
                PlayerPrefs.SetString("GamePuaseTime", DateTime.Now.Ticks.ToString());
                PlayerPrefs.Save();

                //notifications
                SetNotification();
            }
            else
            {
                bool isNewDay = IsNewDay();

                StartCoroutine(RefreshRemoveAd());

                if (PlayerPrefs.HasKey("GamePuaseTime"))
                {
                    var ts = PlayerPrefs.GetString("GamePuaseTime");
                    DateTime pausetime = new DateTime(long.Parse(ts));

                    // The clock is synced again only if the app was away for more than ten
                    // seconds.
                    if (System.DateTime.Now > pausetime.AddSeconds(10))
                    {
                        TimeManager.Init.StartTimeSync();
                    }

                }
                // isFirstOpen skips the login-line check on the first resume and is then cleared,
                // so every later resume on a new day triggers it.
                if (!isFirstOpen && isNewDay)
                {
                    //登入點開啟
                    WorldmapManager.Instance.CheckUpdateLoginLineProcess();
                }

                if (isFirstOpen)
                {
                    isFirstOpen = false;
                }

                //notifications
                CancelNotification();
                if (SettingPanel.Instance != null)
                {
                    SettingPanel.Instance.Refresh(SettingType.Notification);
                }
            }
        }

        bool isFirstOpen = true;
        /// <summary>
        /// OpenDateTime is stored as a date at midnight, so TotalDays counts from the start of the
        /// last opening day. Example: opened yesterday and resumed at 10:00 today gives 1.4 days,
        /// so the streak goes up by one. Resuming two days later gives at least 2 days, so the
        /// streak resets to 1. Returns true only when a new day was recorded.
        /// </summary>
        private bool IsNewDay()
        {
            bool isNewDay = false;

            if (GameData.Instance == null)
            {
                GameData.Instance.Intial();
            }

            Debug.Log("cur date: " + DateTime.Now.Date);
            if (DateTime.Now.Subtract(GameData.Instance.OpenDateTime).TotalDays >= 1)
            {
                if (DateTime.Now.Subtract(GameData.Instance.OpenDateTime).TotalDays >= 2)
                {
                    //連續登入失敗
                    PlayerData.Instance.LoginLineCount = 1;
                    WorldmapManager.Instance.LoginLineReset = true;
                }
                else
                {
                    PlayerData.Instance.LoginLineCount++;
                    WorldmapManager.Instance.LoginLineActive = true;
                }

                // The total login count and the daily limits are updated on any new day, whether
                // the streak continued or was reset.
                PlayerData.Instance.LoginTotalCount++;
                
                //service count limit
                GameData.Instance.VunglePlayCount = 0;

                GameData.Instance.RateShowToday = false;

                // Saving today's date at once means a second call on the same day sees less than
                // one day and returns false.
                GameData.Instance.OpenDateTime = DateTime.Now.Date;
                GameData.Instance.Save();

                AppsFlyerScript.Init.TrackLoginEvent();

                isNewDay = true;
            }

            return isNewDay;
        }

        //默认发送   
        private void NotificationInit()
        {
            // Notifications default to on until the user sets them for the first time, which is
            // marked by SetNotificationFirst.
            if (!PlayerData.Instance.NotFirstSetNotify)
            {
                CommonSetting.Instance.NotificationOpen = true;
            }
        }

        //user第一次按开启提醒时呼叫
        public void SetNotificationFirst()
        {
            PlayerData.Instance.NotFirstSetNotify = true;
            CommonSetting.Instance.NotificationOpen = true;
        }

        public void SetNotification()
        {
            if (!CommonSetting.Instance.NotificationOpen)
                return;

            //android notification
            var title = LanguageService.Instance.GetFromFile("UI", "Setting.NotifyTitle", "Today's Challenge is ready!");
            var content = LanguageService.Instance.GetFromFile("UI", "Setting.NotifyContent", "Solve today's deal and win the gold trophy!");
            // The target is the configured hour and minute on the following day, counted in
            // seconds from today's midnight. With hour 9, minute 0, at 20:00:00: 118800 - 72000 =
            // 46800 s, which is 09:00 tomorrow. Adding 24 hours means it is never today's slot,
            // even early in the morning.
            int targetSeconds = (24 + Config.NotificationHour) * 60 * 60 + Config.NotificationMin * 60;
            long delay = targetSeconds - DateTime.Now.Hour * 60 * 60 - DateTime.Now.Minute * 60 - DateTime.Now.Second;
            Debug.Log("Set notification delay: " + delay);
            // Notification id 1 repeats every 86400 seconds; CancelNotification clears this same
            // id.
            AndroidNativeNotification.SendRepeatingNotification(1, delay, 24 * 3600, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");

        }

        //测试推送使用
        private void SetNotificationTest()
        {
            if (!CommonSetting.Instance.NotificationOpen)
                return;

            //android notification
            var title = LanguageService.Instance.GetFromFile("UI", "Setting.NotifyTitle", "Today's Challenge is ready!");
            var content = LanguageService.Instance.GetFromFile("UI", "Setting.NotifyContent", "Solve today's deal and win the gold trophy!");
            // Uses id 2 with a six-unit delay, separate from the daily id 1, so CancelNotification
            // does not remove it.
            AndroidNativeNotification.SendNotification(2, 6, title, content, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
        }

        public void CancelNotification()
        {
            AndroidNativeNotification.CancelNotification(1);
        }

        IEnumerator RefreshRemoveAd()
        {

            // Waits one frame before checking, so this runs after the rest of the current Start or
            // resume work.
            yield return null;
            if (PlayerData.Instance.RemvoeAd)
            {
                DateTime curtime = DateTime.UtcNow;
                // Uses the synced time when TimeManager has one, and the device's UTC time
                // otherwise.
                if (TimeManager.Init.Sync)
                {
                    curtime = TimeManager.Init.Now();
                }

                Debug.Log("Check Remove Ad >>> Now: " + curtime + " | expiraTime: " + PlayerData.Instance.AdExpirationDate);

                // Once the expiry has passed, the ad-removal flag is cleared and the expiry is
                // reset to a fixed past date, then saved straight away.
                if (PlayerData.Instance.AdExpirationDate < curtime)
                {
                    PlayerData.Instance.RemvoeAd = false;
                    PlayerData.Instance.AdExpirationDate = new DateTime(2000, 1, 1);

                    PlayerData.Instance.Save();

                    Debug.Log("remove ad run out date");
                }
            }
        }

        void OnApplicationQuit()
        {
            DataSave();
        }

        /// <summary>
        /// An empty type saves every store. Otherwise each store is saved only if its name appears
        /// in type, so "PlayerData,GameData" saves both. The background-image check and
        /// PlayerPrefs.Save run on every call.
        /// </summary>
        public void DataSave(string type = "")
        {
            if (string.IsNullOrEmpty(type) || type.Contains("PlayerData"))
                PlayerData.Instance.Save();

            if (!string.IsNullOrEmpty(type) && type.Contains("AchievementData"))
            {


            }

            if (string.IsNullOrEmpty(type) || type.Contains("GameData"))
            {
                // Game progress is captured only while the game page is showing.
                if (NewGamePage.IsGamePageShow && NewGamePage.Instance != null)
                {


                    //切換回main的當下 判定關閉畫面
                    if (NewGamePage.Instance.IsShowReplay)
                    {
                        GameData.Instance.state = GameState.LevelClear;
                        GameData.Instance.IsContinue = false;
                    }

                    // An unfinished game, playing or paused, is marked to continue and its board
                    // is saved. A Win state saves the board but is not marked to continue.
                    if (GameData.Instance.state == GameState.Playing || GameData.Instance.state == GameState.Pause)
                    {
                        GameData.Instance.IsContinue = true;
                        NewGamePage.Instance.GameDataSave();
                    }
                    else if (GameData.Instance.state == GameState.Win)
                    {
                        GameData.Instance.IsContinue = false;
                        NewGamePage.Instance.GameDataSave();
                    }
                }
                GameData.Instance.Save();
            }

            if (string.IsNullOrEmpty(type) || type.Contains("CommonSetting"))
            {
                CommonSetting.Instance.Save();
            }

            if (NewGamePage.Instance != null)
            {
                NewGamePage.Instance.CheckSaveBackgroundImage();
            }

            PlayerPrefs.Save();
        }

        public void PlayOneShot(string sound)
        {
            if (CommonSetting.Instance.IsSound)
            {
                // "button_click" never plays through this method, even with sound on.
                if (sound != "button_click")
                {
                    AudioSound.PlayOneShot(Res.GetAudioClip(sound));
                }
            }
        }

        public void StopCurAudio()
        {
            AudioSound.Stop();
        }

        public void PlayMusic()
        {
            
        }
    }
}
