/*
 * Holds the player's persistent progress and settings as one lazily created shared instance, saved
 * to PlayerPrefs as encrypted XML. Instance loads it on first access: it decrypts and deserializes
 * the stored string, then rebuilds three dictionaries from strings of pairs joined by '|'. If
 * nothing is stored or loading throws, Instance builds fresh defaults through Intial. Save does
 * the reverse: it flattens those dictionaries back into their string properties, then serializes
 * and encrypts the object. The dictionaries are XmlIgnore, so only their string twins persist, and
 * changes survive only once Save runs.
 */
namespace Assets.Scripts.Data
{
    using Assets.Game.Util;
    using Beebyte.Obfuscator;
    using GoogleMobileAds.Api;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using UnityEngine;
    using UnityUtilities;

    [Serializable, SkipAttribute]
    public class PlayerData
    {
        /// <summary>
        /// Backing field for Instance; Save also writes its encoded strings into this object and
        /// serializes it.
        /// </summary>
        private static PlayerData _instance;
        [XmlElement]
        public int Coins;
        [XmlElement]
        public int MaxLevel;
        [XmlElement]
        public int LoginLineCount;
        [XmlElement]
        public int LoginTotalCount;
        [XmlElement]
        public int DailyChallengePlayCounts;
        /// <summary>
        /// Dates on which a daily challenge was played, kept as strings; CheckNewChallengeDate adds
        /// each date only once.
        /// </summary>
        [XmlElement]
        public List<string> DailyChallengePlayDateCounts;
        /// <summary>
        /// Dates on which a daily challenge was won; CheckNewChallengeWinDate adds each date only
        /// once.
        /// </summary>
        [XmlElement]
        public List<string> DailyChallengeWinDate;
        [XmlElement]
        public int ScoreVegasPlayCounts;
        [XmlElement]
        public int ScoreClassicPlayCounts;
        [XmlElement]
        public int OneCardPlayCounts;
        [XmlElement]
        public int OneCardWonCounts;
        [XmlElement]
        public int OneCardStandardHighScore;
        [XmlElement]
        public int OneCardVegasHighScore;
        [XmlElement]
        public int ThreeCardsPlayCounts;
        [XmlElement]
        public int ThreeCardsWonCounts;
        [XmlElement]
        public int ThreeCardsStandardHighScore;
        [XmlElement]
        public int ThreeCardsVegasHighScore;
        [XmlElement]
        public int OneCardBestTime;
        [XmlElement]
        public int ThreeCardBestTime;
        [XmlElement]
        public int OneCardBestStep;
        [XmlElement]
        public int ThreeCardBestStep;
        [XmlElement]
        public int OneCardWinStreak;
        [XmlElement]
        public int ThreeCardWinStreak;
        [XmlElement]
        public bool NotFirstGame;
        [XmlElement]
        public int PlayerCardMode;
        [XmlElement]
        public int PlayerScoreMode;
        [XmlElement]
        public int CardBackBgIndex;
        [XmlElement]
        public int PlayBgIndex;
        [XmlElement]
        public int CardBgIndex;
        [XmlElement]
        public int LaunchCountForSpider;
        [XmlElement]
        public bool SpiderShow;
        [XmlElement]
        public bool NotFirstSetNotify;
        [XmlElement]
        public int CurTaskIndex { get; set; }
        [XmlElement]
        public int CurTaskProcessValue { get; set; }
        /// <summary>
        /// Not serialized directly; Save encodes it into TaskFinishedDateDicInfo as key_value pairs
        /// joined by '|', and Instance decodes it back.
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, string> TaskFinishedDateDic { get; set; }
        [XmlElement]
        public string TaskFinishedDateDicInfo { get; set; }
        [XmlElement]
        public List<int> ArchieveProcessList;
        [XmlElement]
        public List<bool> ArchieveUnlockedList;
        [XmlElement]
        public List<DateTime> DailyArchieveLastDate;
        [XmlElement]
        public List<DateTime> ArchieveChallengeDate;
        [XmlElement]
        public bool UncheckArchieve;

        public PlayerData()
        {
        }

        /// <summary>
        /// Clears only the per-mode statistics for one-card and three-card play; coins, level,
        /// settings and challenge data are left untouched. Both Vegas high scores restart at -52
        /// rather than 0.
        /// </summary>
        public void ResetData()
        {
            this.OneCardPlayCounts = 0;
            this.OneCardWonCounts = 0;
            this.OneCardStandardHighScore = 0;
            this.OneCardVegasHighScore = -52;
            this.OneCardBestTime = 0;
            this.OneCardBestStep = 0;
            this.OneCardWinStreak = 0;

            this.ThreeCardsPlayCounts = 0;
            this.ThreeCardsWonCounts = 0;
            this.ThreeCardsStandardHighScore = 0;
            this.ThreeCardsVegasHighScore = -52;
            this.ThreeCardBestTime = 0;
            this.ThreeCardBestStep = 0;
            this.ThreeCardWinStreak = 0;
        }

        /// <summary>
        /// Compares the expiry with the synced time when TimeManager reports Sync, otherwise with
        /// the device's UTC clock. An expiry already in the past turns RemvoeAd off; a future one
        /// turns it on, records the date and updates banner and UI state. Nothing is saved here, so
        /// the change persists only on a later Save.
        /// </summary>
        public void RemovdAdByApple(DateTime expirateTime)
        {
            Debug.Log("Setting RemoveAd: " + expirateTime);
            DateTime utcNow = DateTime.UtcNow;
            if (TimeManager.Init.Sync)
            {
                utcNow = TimeManager.Init.Now();
            }
            if (expirateTime < utcNow)
            {
                this.RemvoeAd = false;
                // The expired branch stores a fixed constant date instead of keeping the one
                // passed in.
                this.AdExpirationDate = new DateTime(0x7d0, 1, 1);
                if (SettingPanel.Instance != null)
                {
                    SettingPanel.Instance.Refresh(SettingType.RemoveAd);
                }
            }
            else
            {
                this.RemvoeAd = true;
                this.AdExpirationDate = expirateTime;
                // Only the unexpired branch touches CommonSetting and the ad controller; the
                // expired branch just refreshes the settings panel.
                CommonSetting.Instance.UpdateBanner = true;
                CommonSetting.Instance.ShowBanner = false;
                if (SettingPanel.Instance != null)
                {
                    SettingPanel.Instance.Refresh(SettingType.RemoveAd);
                }
                ADController.Init.LoadLevelCheck(false, AdPosition.Bottom);
                // Notifies the purchase confirmation panel only when one is open.
                if (ComfirmPurchasePanel.Instance != null) ComfirmPurchasePanel.Instance.OnClick(0);
            }
        }

        /// <summary>
        /// Must be called on the object returned by Instance, because the encoded strings and the
        /// serialized payload both go to _instance, not this. Each dictionary becomes key_value
        /// pairs joined by '|', e.g. {5:3, 7:1} gives "5_3|7_1"; a null or empty dictionary gives
        /// an empty string. Keys and values must not contain '_' or '|', or Instance cannot split
        /// them back.
        /// </summary>
        public void Save()
        {
            string str = string.Empty;
            if (this.DayDailyInfoDic != null)
            {
                foreach (KeyValuePair<long, int> pair in this.DayDailyInfoDic)
                {
                    str = str + pair.Key + "_" + pair.Value + "|";
                }
                if (str.Length > 0)
                {
                    // Drops the trailing '|' appended after the last pair.
                    str = str.Substring(0, str.Length - 1);
                }
            }
            _instance.DayDailyChallengeInfo = str;

            str = string.Empty;
            if (this.MonthDailyInfoDic != null)
            {
                foreach (KeyValuePair<string, int> pair in this.MonthDailyInfoDic)
                {
                    str = str + pair.Key + "_" + pair.Value + "|";
                }
                if (str.Length > 0)
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
            _instance.MonthDailyChallengeInfo = str;

            str = string.Empty;
            if (this.TaskFinishedDateDic != null)
            {
                foreach (KeyValuePair<int, string> pair in this.TaskFinishedDateDic)
                {
                    str = str + pair.Key + "_" + pair.Value + "|";
                }
                if (str.Length > 0)
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
            _instance.TaskFinishedDateDicInfo = str;

            // Serialization runs only after all three strings are refreshed, so the XML carries
            // the current dictionary contents.
            string xml = SerializerHelper.Serialize(_instance);
            // Stored encrypted under the "PlayerData" key, the same key Instance reads.
            PlayerPrefs.SetString("PlayerData", Security.Encrypt(xml));
        }

        /// <summary>
        /// Maps the ids 1001 and 1002 to 12 and 13; any other value, such as 5, is returned
        /// unchanged.
        /// </summary>
        public int UpdateBackgroundIndex(int backgroundIndex)
        {
            if (backgroundIndex == 1001)
            {
                return 12;
            }
            if (backgroundIndex == 1002)
            {
                return 13;
            }
            return backgroundIndex;
        }

        /// <summary>
        /// Maps the ids 1001 and 1002 to 25 and 26; any other value is returned unchanged.
        /// </summary>
        public int UpdateCardbackIndex(int cardbackIndex)
        {
            if (cardbackIndex == 1001)
            {
                return 25;
            }
            if (cardbackIndex == 1002)
            {
                return 26;
            }
            return cardbackIndex;
        }

        /// <summary>
        /// Total games across both modes, summing the per-mode play counters that ResetData clears.
        /// </summary>
        public int GetGameTimes()
        {
            return (this.OneCardPlayCounts + this.ThreeCardsPlayCounts);
        }
        public int GetWinCount()
        {
            return this.OneCardWonCounts + this.ThreeCardsWonCounts;
        }

        /// <summary>
        /// Creates the list if deserialization left it null. The analytics call fires only the
        /// first time a date is seen, so repeated plays on one date are tracked once.
        /// </summary>
        public void CheckNewChallengeDate(string date)
        {
            if (DailyChallengePlayDateCounts == null) DailyChallengePlayDateCounts = new List<string>();
            if (!DailyChallengePlayDateCounts.Contains(date))
            {
                Debug.Log("Add New Challenge Date: " + date);
                DailyChallengePlayDateCounts.Add(date);

                AppsFlyerScript.Init.TrackChallengeDateCount();
            }
            else
            {
                Debug.Log("Date already added: " + date);
            }
        }

        /// <summary>
        /// Returns true only on the first call for a given date; a second call with the same date
        /// returns false and changes nothing.
        /// </summary>
        public bool CheckNewChallengeWinDate(string date)
        {
            if (DailyChallengeWinDate == null) DailyChallengeWinDate = new List<string>();
            if (!DailyChallengeWinDate.Contains(date))
            {
                Debug.Log("Add New Challenge Win Date: " + date);
                DailyChallengeWinDate.Add(date);
                return true;
            }
            else
            {
                Debug.Log("Challenge Win Date already added: " + date);
                return false;
            }
        }

        /// <summary>
        /// Loads on first access and caches the result in _instance, so later calls skip
        /// PlayerPrefs. Any exception during decrypting, deserializing or decoding, such as a
        /// malformed pair or a duplicate key in an encoded string, is logged and the stored data is
        /// discarded in favour of fresh defaults.
        /// </summary>
        public static PlayerData Instance
        {
            get
            {
                if (_instance == null)
                {
                    string data = PlayerPrefs.GetString("PlayerData");
                    if (!string.IsNullOrEmpty(data))
                    {
                        try
                        {
                            _instance = (PlayerData)SerializerHelper.Deserialize(typeof(PlayerData), Security.Decrypt(data));
                            // The dictionaries are created before decoding because they are
                            // XmlIgnore and come back null from deserialization.
                            _instance.DayDailyInfoDic = new Dictionary<long, int>();
                            _instance.MonthDailyInfoDic = new Dictionary<string, int>();
                            _instance.TaskFinishedDateDic = new Dictionary<int, string>();
                            if (!string.IsNullOrEmpty(_instance.DayDailyChallengeInfo))
                            {
                                string[] entries = _instance.DayDailyChallengeInfo.Split(new char[] { '|' });
                                for (int i = 0; i < entries.Length; i++)
                                {
                                    // Each entry splits on '_' into key and value; an entry
                                    // without '_' makes fields[1] throw, which sends the whole
                                    // load to the catch.
                                    string[] fields = entries[i].Split(new char[] { '_' });
                                    _instance.DayDailyInfoDic.Add(long.Parse(fields[0]), int.Parse(fields[1]));
                                }
                            }
                            if (!string.IsNullOrEmpty(_instance.MonthDailyChallengeInfo))
                            {
                                string[] entries = _instance.MonthDailyChallengeInfo.Split(new char[] { '|' });
                                for (int j = 0; j < entries.Length; j++)
                                {
                                    string[] fields = entries[j].Split(new char[] { '_' });
                                    _instance.MonthDailyInfoDic.Add(fields[0], int.Parse(fields[1]));
                                }
                            }
                            if (!string.IsNullOrEmpty(_instance.TaskFinishedDateDicInfo))
                            {
                                string[] entries = _instance.TaskFinishedDateDicInfo.Split(new char[] { '|' });
                                for (int k = 0; k < entries.Length; k++)
                                {
                                    string[] fields = entries[k].Split(new char[] { '_' });
                                    _instance.TaskFinishedDateDic.Add(int.Parse(fields[0]), fields[1]);
                                }
                            }
                            // When SpiderShow was saved as true, ensures the first recommended
                            // game has a PlayerPrefs entry, seeding it with 0 without overwriting
                            // an existing value.
                            if (_instance.SpiderShow)
                            {
                                if (!PlayerPrefs.HasKey(MoreGameConfig.RecommendGames[0].Name))
                                {
                                    PlayerPrefs.SetInt(MoreGameConfig.RecommendGames[0].Name, 0);
                                }
                            }
                            // Guards against these lists being absent from the stored XML, so
                            // later Contains calls never hit null.
                            if (_instance.DailyChallengePlayDateCounts == null) _instance.DailyChallengePlayDateCounts = new List<string>();
                            if (_instance.DailyChallengeWinDate == null) _instance.DailyChallengeWinDate = new List<string>();
                            // False marks data restored from storage; Intial sets it to true for
                            // freshly created defaults.
                            _instance.IsDataInit = false;
                        }
                        catch (Exception e)
                        {
                            Debugger.Error(e.Message);
                            _instance = null;
                        }
                    }
                    // Reached when nothing was stored or loading failed; the defaults are not
                    // written to PlayerPrefs until Save is called.
                    if (_instance == null)
                    {
                        _instance = new PlayerData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Encoded form of DayDailyInfoDic, written by Save and decoded in Instance.
        /// </summary>
        [XmlElement]
        public string DayDailyChallengeInfo { get; set; }

        /// <summary>
        /// Encoded form of MonthDailyInfoDic, written by Save and decoded in Instance.
        /// </summary>
        [XmlElement]
        public string MonthDailyChallengeInfo { get; set; }

        [XmlIgnore]
        public Dictionary<long, int> DayDailyInfoDic { get; set; }
        [XmlIgnore]
        public Dictionary<string, int> MonthDailyInfoDic { get; set; }

        [XmlElement]
        public string userId = string.Empty;

        [XmlElement]
        public string Name = string.Empty;

        [XmlElement]
        public bool RemvoeAd { get; set; }

        /// <summary>
        /// Has no XmlElement attribute, but as a public read/write property XmlSerializer still
        /// includes it.
        /// </summary>
        public DateTime AdExpirationDate { get; set; }

        [XmlElement]
        public int GameOrientation { get; set; }

        /// <summary>
        /// Also serialized as a public property, but Instance overwrites the loaded value with
        /// false.
        /// </summary>
        public bool IsDataInit{ get; set; }

        /// <summary>
        /// Fills a new object with starting values: 200 coins, level 1, card mode 1, score mode 2,
        /// empty collections, and per-mode stats through ResetData. Fields not assigned here keep
        /// their type defaults, so RemvoeAd starts false.
        /// </summary>
        public void Intial()
        {
            this.userId = string.Empty;
            this.Name = "Player";
            this.Coins = 200;
            this.ResetData();
            this.MaxLevel = 1;
            this.PlayerCardMode = 1;
            this.PlayerScoreMode = 2;
            this.CardBackBgIndex = 0;
            this.PlayBgIndex = 0;
            this.CardBgIndex = 0;
            this.DayDailyInfoDic = new Dictionary<long, int>();
            this.MonthDailyInfoDic = new Dictionary<string, int>();
            this.TaskFinishedDateDic = new Dictionary<int, string>();
            this.CurTaskIndex = 0;
            this.CurTaskProcessValue = 0;
            this.DailyChallengePlayCounts = 0;
            this.DailyChallengePlayDateCounts = new List<string>();
            this.DailyChallengeWinDate = new List<string>();
            this.ScoreVegasPlayCounts = 0;
            this.ScoreClassicPlayCounts = 0;
            this.LoginLineCount = 0;
            this.LoginTotalCount = 0;
            // Starts true even for a new player, while NotFirstGame keeps its default of false.
            this.NotFirstSetNotify = true;
            this.ArchieveProcessList = new List<int>();
            this.ArchieveUnlockedList = new List<bool>();
            this.DailyArchieveLastDate = new List<DateTime>();
            this.ArchieveChallengeDate = new List<DateTime>();
            this.IsDataInit = true;
        }
    }

}
