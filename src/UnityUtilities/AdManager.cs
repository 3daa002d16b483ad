/*
 * Wraps Google Mobile Ads banner and interstitial loading in one component that Initialize
 * attaches once and exposes through Instance. A request starts an asynchronous load, and the Admob
 * load, fail, open and close handlers then update the loaded and visible flags and raise the
 * public callbacks. Banner visibility uses two flags: what callers asked for through ShowBanner
 * and HideBanner, and what is actually on screen. A banner that finishes loading later is
 * therefore shown or hidden to match the last request. Settings must come through Initialize
 * before any request, since requests read provider unit ids from them. The class also computes a
 * centered frame layout for a home ad page and turns a home ad click into a Play Store link.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityUtilities;
using UnityUtilities.Android;
using UnityUtilities.Models;


namespace UnityUtilities
{
    public class AdManager : MonoBehaviour
    {
        #region Events

        /// <summary>
        /// Raised with true when a banner finishes loading and with false when it fails; unlike the
        /// Action fields below, outside code can only subscribe to it.
        /// </summary>
        public event Action<bool> ShowBannerAction;
        public Action<AdProviderName> BannerLoaded;
        public Action<AdProviderName, string> BannerFailed;
        /// <summary>
        /// These are public delegate fields rather than events, so callers can assign them as well
        /// as add handlers; each is null-checked before it is invoked.
        /// </summary>
        public Action<AdProviderName> FullScreenLoaded, FullScreenClosed;
        public Action<AdProviderName, string> FullScreenFailed;

        #endregion

        #region Fields

        /// <summary>
        /// Static, so the guard in Initialize spans the whole process: only the first call's
        /// settings are kept, and later calls are ignored.
        /// </summary>
        private static bool _initialized;
        private AdSettings _adSettings;

        private BannerView _currentBanner;
        /// <summary>
        /// Holds what callers last asked for, while _bannerShown tracks whether the current banner
        /// is really showing; banner_AdLoaded reconciles the two.
        /// </summary>
        private bool _bannerVisible;
        private bool _bannerShown;
        /// <summary>
        /// Set by banner_AdLoaded and read by IsReady and IsBannerLoaded.
        /// </summary>
        private bool _bannerLoaded;

        private InterstitialAd _currentFullscreen;
        private bool _fullScreenLoaded;
        /// <summary>
        /// Set on each fullscreen request from autoShow; when it is true, Fullscreen_AdLoaded shows
        /// the interstitial as soon as it arrives.
        /// </summary>
        private bool _showFullscreenAfterLoaded;

        private bool _videoInitialized;

        /// <summary>
        /// Only compared while a banner exists, and every banner is created after this is assigned,
        /// so its initial default value never matters.
        /// </summary>
        private AdPosition lastPos;

        #endregion

        #region Properties

        /// <summary>
        /// Assigned by Initialize and null until then.
        /// </summary>
        public static AdManager Instance { get; private set; }

        public bool IsBannerVisible
        {
            // Reports the actual on-screen state, which can differ from the last ShowBanner or
            // HideBanner call while a load is pending.
            get { return _bannerShown; }
        }

        public bool IsBannerLoaded
        {
            get { return _bannerLoaded; }
        }

        /// <summary>
        /// Set to true by the interstitial opening handler and back to false by the closing
        /// handler.
        /// </summary>
        public bool IsFullVisible { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Instances come from AddComponent in Initialize rather than from new.
        /// </summary>
        private AdManager()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Attaches the component to the game object exposed by ADController.Init and stores the
        /// settings; the static flag makes repeat calls return without touching Instance.
        /// </summary>
        public static void Initialize(AdSettings settings)
        {
            if (_initialized)
            {
                return;
            }

            Instance = ADController.Init.gameObject.AddComponent<AdManager>();
            Instance._adSettings = settings;
            _initialized = true;

            Debugger.Debug("AdManager initialized.");
        }

        public void ShowHomeAd(string backgroundColor = null, float bannerHeight = 0)
        {
            // Accepts a color with or without a leading '#', so "#ff0000" becomes "ff0000"; null
            // falls back to white.
            string color = backgroundColor == null ? "ffffff" : (backgroundColor.StartsWith("#") ? backgroundColor.Substring(1) : backgroundColor);

            UriBuilder builder = new UriBuilder(_adSettings.HomeAdUrl);

            string query = string.Format("color={0}&name={1}", color, AndroidPackageManager.GetPackageName());
            // Appends color and name to any query already in HomeAdUrl instead of replacing it.
            // The getter's leading '?' is dropped, as the setter adds its own.
            builder.Query = string.IsNullOrEmpty(builder.Query) ? query : string.Format("{0}&{1}", builder.Query.TrimStart('?'), query);

            // Ratio of usable height, after the banner's absolute height is removed, to width; a
            // value above 1 means a portrait area and picks the 602 by 957 frame, otherwise the
            // 957 by 602 frame.
            float scale = (Screen.height - Mathf.Abs(bannerHeight)) / Screen.width;
            float frameWidth = scale.GreaterThan(1) ? 602 : 957;
            float frameHeight = scale.GreaterThan(1) ? 957 : 602;
            // Height over width of the chosen frame: about 1.59 for portrait, about 0.63 for
            // landscape.
            float frameRatio = frameHeight / frameWidth;
            float width = frameWidth;
            float height = frameHeight;
            float marginLeft = 0;
            float marginTop = 0;

            // Fits width or height at 90%. Example: 1080x1920, no banner: scale 1.78 > frameRatio 1.59, so
            // width 972, height about 1545, marginTop about 187.
            if (scale > frameRatio)
            {
                width = Screen.width * 0.9f;
                height = width * frameRatio;
                marginLeft = (Screen.width - width) * 0.5f;
                marginTop = (Screen.height - Mathf.Abs(bannerHeight) - height) * 0.5f;

                // The signed bannerHeight shifts the margins, so a positive value moves the frame
                // left and down by that amount and a negative one moves it right and up; only its
                // absolute value is taken from the usable height.
                marginLeft = marginLeft - bannerHeight;
                marginTop = marginTop + bannerHeight;
            }
            else
            {
                // The area is wider than the frame, so height is fitted to 90% of usable height
                // and width follows from the ratio. Example: 1920x1080 with no banner gives height
                // 972, width about 1545, marginLeft about 187 and marginTop 54.
                height = (Screen.height - Mathf.Abs(bannerHeight)) * 0.9f;
                width = height * (1 / frameRatio);
                marginLeft = (Screen.width - width) * 0.5f;
                marginTop = (Screen.height - Mathf.Abs(bannerHeight) - height) * 0.5f;

                marginLeft = marginLeft - bannerHeight;
                marginTop = marginTop + bannerHeight;
            }
        }

        /// <summary>
        /// Same position: the existing banner is shown and no new load is made. New position: the
        /// old banner is hidden, unhooked and destroyed, and a new one is built.
        /// </summary>
        public void RequestBanner(AdProviderName provider, AdPosition position)
        {
            Debug.Log("admob request banner");
            if (_currentBanner != null)
            {
                if (lastPos == position) {
                    _currentBanner.Show();
                    return;
                }
                _currentBanner.Hide();
                UnSubscribeEvents(_currentBanner);
                _currentBanner = null;
            }
            lastPos = position;

            if (provider == AdProviderName.Admob)
            {
                // Always null here, because an existing banner has either returned above or been
                // cleared, so every pass that gets this far builds a new view.
                if (_currentBanner == null)
                {
                    // Uses the IAB banner size when CheckAmazonHandheld returns true and the
                    // standard banner size otherwise.
                    AdSize bannerSize = AndroidPackageManager.CheckAmazonHandheld() ? AdSize.IABBanner : AdSize.Banner;
                    _currentBanner = new BannerView(_adSettings[provider].BannerUnitId, bannerSize, position);
                    SubscribeEvents(_currentBanner);
                }

                AdRequest request = new AdRequest.Builder().Build();
                _currentBanner.LoadAd(request);
                // Kept hidden while loading; banner_AdLoaded later shows it only if ShowBanner was
                // the last visibility call.
                _currentBanner.Hide();
            }
            else
            {
                // Non-Admob providers only log, and by this point any previous banner has already
                // been destroyed.
                Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
            }
        }

        public void ShowBanner()
        {
            // The request is recorded even when there is no banner, so a banner that loads later
            // appears straight away.
            _bannerVisible = true;
            if (_currentBanner != null)
            {
                _currentBanner.Show();
                _bannerShown = true;
                Debug.Log("AdManager banner shown.");
            }
        }

        public void HideBanner()
        {
            // Recorded even when there is no banner, so a later load stays hidden.
            _bannerVisible = false;
            if (_currentBanner != null)
            {
                _currentBanner.Hide();
                _bannerShown = false;
                Debug.Log("AdManager banner hidden.");
            }
        }

        /// <summary>
        /// Hides the banner without touching _bannerVisible, so the next successful load restores
        /// whatever ShowBanner or HideBanner last asked for.
        /// </summary>
        public void BannerLoading() {
            if (_currentBanner != null) {
                _currentBanner.Hide();
                _bannerShown = false;
            }
        }

        public void RequestFullscreen(AdProviderName provider, bool autoShow)
        {
            // Shortcut that keeps percentage at 100.
            RequestFullscreen(provider, 100, autoShow);
        }

        public void RequestFullscreen(AdProviderName provider, int percentage = 100, bool autoShow = false)
        {
            // Unlike RequestBanner, this checks the settings for fullscreen support before doing
            // anything else.
            if (!ValidateProvider(provider, AdType.Fullscreen))
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} fullscreen or AdSettings error.", provider));
                return;
            }

            Debugger.Debug("AdManager request fullscreen.");
            // Cleared before loading so that ShowFullscreen does nothing until the new load
            // completes.
            _fullScreenLoaded = false;
            _showFullscreenAfterLoaded = autoShow;

            if (provider == AdProviderName.Admob)
            {
                // Reused between requests while it exists; Fullscreen_AdClosed destroys and clears
                // it, so the first request after a close builds a fresh interstitial.
                if (_currentFullscreen == null)
                {
                    _currentFullscreen = new InterstitialAd(_adSettings[provider].FullscreenUnitId);
                    SubscribeEvents(_currentFullscreen);
                }

                AdRequest request = new AdRequest.Builder().Build();
                _currentFullscreen.LoadAd(request);
            }
            else
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} banner or AdSettings error.", provider));
            }
        }

        public void ShowFullscreen()
        {
            // Returns silently when nothing is loaded; the flag is set only by Fullscreen_AdLoaded
            // and is cleared by each new request and by closing.
            if (!_fullScreenLoaded)
            {
                return;
            }

            _currentFullscreen.Show();
            Debugger.Debug("AdManager fullscreen shown.");
        }

        public void InitVideo(AdProviderName provider)
        {
            if (!ValidateProvider(provider, AdType.Video))
            {
                Debugger.Debug(string.Format("AdManager doesn't support {0} video or AdSettings error.", provider));
                return;
            }

            Debugger.Debug("AdManager request video.");
            // Guarded so that repeated InitVideo calls subscribe only once per instance.
            if (!_videoInitialized)
            {
                SubscribeEvents();
                _videoInitialized = true;
            }
        }

        public void ShowVideo(bool reward = false)
        {
            if (reward)
            {
            }
            else
            {
            }
        }

        public void PauseVideo()
        {
        }

        public void ResumeVideo()
        {
        }

        /// <summary>
        /// Answers only for Admob banner and fullscreen, using the flags set by the load handlers;
        /// any other provider or ad type gives false.
        /// </summary>
        public bool IsReady(AdProviderName provider, AdType type)
        {
            if (provider == AdProviderName.Admob)
            {
                switch (type)
                {
                    case AdType.Banner:
                        return _bannerLoaded;

                    case AdType.Fullscreen:
                        return _fullScreenLoaded;
                }
            }

            return false;
        }
        #endregion

        #region Private Methods
        private void SubscribeEvents(BannerView banner)
        {
            banner.OnAdLoaded += banner_AdLoaded;
            banner.OnAdFailedToLoad += banner_AdFailedToLoad;
        }

        /// <summary>
        /// Also destroys the banner view, so it must not be used afterwards; RequestBanner drops
        /// its reference right after the call.
        /// </summary>
        private void UnSubscribeEvents(BannerView banner)
        {
            banner.OnAdLoaded -= banner_AdLoaded;
            banner.OnAdFailedToLoad -= banner_AdFailedToLoad;
            banner.Destroy();
        }

        private void SubscribeEvents(InterstitialAd fullscreen)
        {
            fullscreen.OnAdLoaded += Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad += Fullscreen_AdFailedToLoad;
			fullscreen.OnAdClosed += Fullscreen_AdClosed;
			fullscreen.OnAdOpening += Fullscreen_AdOpened;
			
        }

        private void UnSubscribeEvents(InterstitialAd fullscreen)
        {
            fullscreen.OnAdLoaded -= Fullscreen_AdLoaded;
            fullscreen.OnAdFailedToLoad -= Fullscreen_AdFailedToLoad;
			fullscreen.OnAdClosed -= Fullscreen_AdClosed;
			fullscreen.OnAdOpening -= Fullscreen_AdOpened;
            fullscreen.Destroy();
        }

        private void SubscribeEvents()
        {
        }

        #region Admob Events

        /// <summary>
        /// On failure, listeners receive BannerFailed and then ShowBannerAction(false), and the
        /// banner is hidden; _bannerVisible is left unchanged, so a later successful load still
        /// follows it.
        /// </summary>
        private void banner_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            if (BannerFailed != null)
            {
                BannerFailed(AdProviderName.Admob, e.Message);
            }

            if (ShowBannerAction != null)
            {
                ShowBannerAction(false);
            }
            _currentBanner.Hide();
            _bannerShown = false;

            Debug.Log("AdManager banner load failed by " + e.Message);
        }

        /// <summary>
        /// Reconciles the requested visibility with the new banner, then raises BannerLoaded and
        /// ShowBannerAction(true).
        /// </summary>
        private void banner_AdLoaded(object sender, EventArgs e)
        {
            _bannerLoaded = true;
            if (_bannerVisible)
            {
                _currentBanner.Show();
                _bannerShown = true;
            }
            else
            {
                _currentBanner.Hide();
                _bannerShown = false;
            }

            if (BannerLoaded != null)
            {
                BannerLoaded(AdProviderName.Admob);
            }

            if (ShowBannerAction != null)
            {
                ShowBannerAction(true);
            }
            Debugger.Debug("AdManager banner loaded.");
        }

        private void Fullscreen_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            if (FullScreenFailed != null)
            {
                FullScreenFailed(AdProviderName.Admob, e.Message);
            }

            Debugger.Debug("AdManager fullscreen load failed.");
        }

        /// <summary>
        /// Marks the interstitial as loaded and, if the request asked for autoShow, shows it at
        /// once; the flag stays true until the ad closes or a new request starts.
        /// </summary>
        private void Fullscreen_AdLoaded(object sender, EventArgs e)
        {
            _fullScreenLoaded = true;
            if (_showFullscreenAfterLoaded)
            {
                _currentFullscreen.Show();
            }

            if (FullScreenLoaded != null)
            {
                FullScreenLoaded(AdProviderName.Admob);
            }

            Debugger.Debug("AdManager fullscreen loaded.");
        }

        private void Fullscreen_AdOpened(object sender, EventArgs e)
        {
            IsFullVisible = true;
            Debugger.Debug("AdManager fullscreen opened.");
        }

        /// <summary>
        /// Releases the interstitial after each close, so RequestFullscreen must be called again
        /// before the next ShowFullscreen can do anything.
        /// </summary>
        private void Fullscreen_AdClosed(object sender, EventArgs e)
        {
            IsFullVisible = false;
            _fullScreenLoaded = false;
            _currentFullscreen.Destroy();
            _currentFullscreen = null;

            if (FullScreenClosed != null)
            {
                FullScreenClosed(AdProviderName.Admob);
            }

            Debugger.Debug("AdManager fullscreen closed.");
        }

        #endregion

        #region UnityAd Events

        private void Video_AdPlayable(bool ready)
        {
            Debugger.Debug("AdManager video loaded.");
        }

        private void Video_AdStarted()
        {
            Debugger.Debug("AdManager video started.");
        }

        private void Video_AdLog(string message)
        {
            Debugger.Debug(message);
        }

        #endregion

        /// <summary>
        /// Only a "click" action, matched case-insensitively, does anything; each of the seven keys
        /// must be present, or the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private void HomeAd_Action(string action, Dictionary<string, object> parameters)
        {
            switch (action.ToLowerInvariant())
            {
                case "click":
                    string packageId = parameters["packageId"].ToString();
                    string utmSource = parameters["utmSource"].ToString();
                    string utmMedium = parameters["utmMedium"].ToString();
                    string utmTerm = parameters["utmTerm"].ToString();
                    string utmContent = parameters["utmContent"].ToString();
                    string utmCampaign = parameters["utmCampaign"].ToString();
                    string anId = parameters["anid"].ToString();

                    // The referrer's separators are percent-encoded (%3D for '=' and %26 for '&'),
                    // so the whole utm string travels as the single referrer parameter of the
                    // store link.
                    string url = string.Format("https://play.google.com/store/apps/details?id={0}&referrer=utm_source%3D{1}%26utm_medium%3D{2}%26utm_term%3D{3}%26utm_content%3D{4}%26utm_campaign%3D{5}%26anid%3D{6}", packageId, utmSource, utmMedium, utmTerm, utmContent, utmCampaign, anId);

                    if (!string.IsNullOrEmpty(url))
                    {
                        Application.OpenURL(url);
                    }
                    break;
            }
        }

        private void HomeAd_Closed()
        {
        }

        /// <summary>
        /// Returns false when the settings, the provider table or the provider's entry is missing;
        /// otherwise the provider's entry decides whether it supports the ad type.
        /// </summary>
        private bool ValidateProvider(AdProviderName provider, AdType type)
        {
            if (_adSettings == null || _adSettings.Providers == null || !_adSettings.Providers.ContainsKey(provider))
            {
                return false;
            }

            return _adSettings.Providers[provider].SupportAdType(type);
        }
        #endregion
    }
}
