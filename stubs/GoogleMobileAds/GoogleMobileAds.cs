// Stand-in for the Google Mobile Ads SDK (the older API the game calls): loading succeeds at once,
// its loaded event raised within LoadAd; showing shows nothing, and a shown interstitial opens and
// closes at once, so the game goes on after it as it would on a phone. A native ad carries no text
// or images.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Does nothing here, while the real SDK starts its ad services; no ad in this stub needs
        /// it called first.
        /// </summary>
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize IABBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>
        /// No failure event in this stub is ever raised, so game code waiting on a failed load
        /// never runs, unlike the real SDK.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() { }
        public void Hide() { }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// Not in the real SDK: counts Show calls over all interstitials, for checks outside the
        /// game.
        /// </summary>
        public static int ShownCount { get; private set; }
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show()
        {
            ShownCount++;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { }
    }

    public class UnifiedNativeAdEventArgs : EventArgs
    {
        public UnifiedNativeAd nativeAd { get; set; }
    }

    public class UnifiedNativeAd
    {
        public string GetHeadlineText() => "";
        public string GetBodyText() => "";
        public string GetCallToActionText() => "";
        public string GetAdvertiserText() => "";
        public Texture2D GetIconTexture() => new Texture2D(1, 1);
        public Texture2D GetAdChoicesLogoTexture() => new Texture2D(1, 1);
        public List<Texture2D> GetImageTextures() => new List<Texture2D> { new Texture2D(1, 1) };
        public bool RegisterHeadlineTextGameObject(GameObject gameObject) => true;
        public bool RegisterBodyTextGameObject(GameObject gameObject) => true;
        public bool RegisterCallToActionGameObject(GameObject gameObject) => true;
        public bool RegisterAdvertiserTextGameObject(GameObject gameObject) => true;
        public bool RegisterIconImageGameObject(GameObject gameObject) => true;
        public bool RegisterAdChoicesLogoGameObject(GameObject gameObject) => true;
        public int RegisterImageGameObjects(List<GameObject> gameObjects) => gameObjects.Count;
        public void Destroy() { }
    }

    public class AdLoader
    {
        public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) =>
            OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });

        public class Builder
        {
            public Builder(string adUnitId) { }
            public Builder ForUnifiedNativeAd() => this;
            public AdLoader Build() => new AdLoader();
        }
    }
}
