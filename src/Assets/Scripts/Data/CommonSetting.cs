/*
 * Keeps app-wide player preferences in one lazily created shared instance, stored in PlayerPrefs
 * under the key "CommonSetting" as encrypted XML. The Instance getter decrypts and deserializes
 * the stored string, then patches values that older or incomplete data left unset. If nothing is
 * stored or deserialization throws, it builds defaults through Intial. Changes live only in memory
 * until Save writes the shared instance back. NewPlayerNoAdGameTime is never stored and is
 * recomputed on each first load.
 */
using System;
using System.Xml.Serialization;
using Assets.Game.Util;
using UnityEngine;
using UnityUtilities;

namespace Assets.Scripts.Data
{
    [Serializable]
    public class CommonSetting
    {
        /// <summary>
        /// Cached shared instance; it stays null until Instance is first read and is then reused
        /// for the rest of the process.
        /// </summary>
        private static CommonSetting _instance;
        [XmlElement] public string UserId;
        [XmlElement] public bool IsMusic;
        [XmlElement] public bool IsSound;
        [XmlElement] public bool WinAnimation;
        [XmlElement] public bool Draw3;
        [XmlElement] public int ScoreMode;
        [XmlElement] public int CardBack;
        [XmlElement] public int Background;
        [XmlElement] public int CardFace;
        [XmlElement] public bool LeftHand;
        [XmlElement] public bool NotificationOpen;
        [XmlElement] public int ScreenOrientation;
        [XmlElement] public int LaunchCount;
        [XmlElement] public int WinCount;
        /// <summary>
        /// Excluded from the XML, so any value set here is lost on reload and replaced by the
        /// getter's computation.
        /// </summary>
        [XmlIgnore] public int NewPlayerNoAdGameTime;
        [XmlElement] public bool IsRated;
        [XmlElement] public bool IsRateScreenShow;
        [XmlElement] public bool NotNeedRestoreFromOldVersion;

        public CommonSetting()
        {
        }

        public static CommonSetting Instance
        {
            get
            {
                // Loading runs only on the first access; later reads return the cached object even
                // if PlayerPrefs has changed since.
                if (_instance == null)
                {
                    var value = PlayerPrefs.GetString("CommonSetting");
                    if (!string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            _instance = (CommonSetting) SerializerHelper.Deserialize(typeof (CommonSetting),
                                Security.Decrypt(value));
                            // Stored data with no UserId gets a fresh GUID, so every loaded
                            // instance ends up with a non-empty id.
                            if (string.IsNullOrEmpty(_instance.UserId))
                                _instance.UserId = Guid.NewGuid().ToString();
                            // A ScoreMode of 0 is treated as never set: ScoreMode, CardFace and
                            // Background are reset to the same values Intial uses (2, 1, 1).
                            if (_instance.ScoreMode == 0)
                            {
                                _instance.ScoreMode = 2;
                                _instance.CardFace = 1;
                                _instance.Background = 1;
                            }
                            // UpdateWinAnimation acts as a one-time flag: the first load that
                            // finds it false turns WinAnimation on and sets the flag, so later
                            // loads keep whatever WinAnimation the player chose.
                            if(!_instance.UpdateWinAnimation)
                            {
                                _instance.WinAnimation = true;
                                _instance.UpdateWinAnimation = true;
                            }
                        }
                        catch (Exception err)
                        {
                            // If Deserialize throws, _instance is never assigned and the null
                            // check below falls back to defaults.
                            Debugger.Error(err.Message);
                        }
                    }

                    if (_instance == null)
                    {
                        _instance = new CommonSetting();
                        // RefreshCollectSite is set only here, for freshly built defaults; Intial
                        // does not touch it.
                        _instance.RefreshCollectSite = true;
                        _instance.Intial();
                    }
                    // The server value is used only when ServerConfig exists and has synced;
                    // otherwise the local Config default applies.
                    _instance.NewPlayerNoAdGameTime = ServerConfig.Instance != null && ServerConfig.Instance.Sync
                        ? ServerConfig.Instance.NoAdGameTime
                        : Config.NewPlayerGameTime;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Resets every preference to its default, including a brand-new UserId, so calling it on a
        /// loaded instance also changes the player's id.
        /// </summary>
        public void Intial()
        {
            UserId = Guid.NewGuid().ToString();
            IsMusic = true;
            IsSound = true;
            WinAnimation = true;
            UpdateWinAnimation = true;
            LaunchCount = 0;
            IsRated = false;
            IsRateScreenShow = false;
            Draw3 = false;
            ScoreMode = 2;
            CardBack = 23;
            Background = 1;
            CardFace = 1;
            UpdateSite = true;
            NotificationOpen = true;
        }

        public void Save()
        {
            // Serializes the static _instance rather than this object, so calling Save on any
            // CommonSetting writes the shared one.
            var value = SerializerHelper.Serialize(_instance);
            PlayerPrefs.SetString("CommonSetting", Security.Encrypt(value));
        }

        [XmlElement]
        public bool RefreshCollectSite { get; set; }

        [XmlElement]
        public bool UpdateWinAnimation { get; set; }

        /// <summary>
        /// 是否更新站点
        /// </summary>
        [XmlElement]
        public bool UpdateSite { get; set; }

        /// <summary>
        /// 是否需要更新横幅
        /// </summary>
        [XmlElement]
        public bool UpdateBanner { get; set; }

        /// <summary>
        /// 是否需要展示横幅
        /// </summary>
        [XmlElement]
        public bool ShowBanner { get; set; }

        /// <summary>
        /// 是否已经矫正时区
        /// </summary>
        [XmlElement]
        public bool TimeZoneFixed { get; set; }

        /// <summary>
        /// 时区偏移时间
        /// </summary>
        [XmlElement]
        public long BaseUtcOffset { get; set; }
    }
}
