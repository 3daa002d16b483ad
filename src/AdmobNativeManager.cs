/*
 * Keeps a single native ad for the scene through the static Instance set in Awake. NativeAdInit
 * sets the ad IDs and, unless the player has removed ads, initializes the SDK and starts a
 * request. RequestNativeAd clears the previous loader and ad, builds a fresh loader, subscribes
 * the two handlers and loads. A successful load stores the ad and raises the flag that items poll
 * through CheckNativeAdLoaded.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdmobNativeManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in every Awake, so the last manager to wake becomes the instance.
    /// </summary>
    public static AdmobNativeManager Instance;

    string NativeAppId = string.Empty;
    string NativeUnitId = string.Empty;

    //test
    private const string TestAppId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    private const string TestAdUnitId = "ca-app-pub-3940256099942544/2247696110";

    public Action<NativeType, NativeRequestType, string> NativeFailed;
    public Action<NativeType, NativeRequestType> NativeSuccessed;

    private bool nativeAdLoaded = false;
    private UnifiedNativeAd ab_NativeAd;
    private AdLoader ab_AdLoader;

    public UnifiedNativeAd GetNativeAd()
    {
        return ab_NativeAd;
    }

    public bool CheckNativeAdLoaded()
    {
        return nativeAdLoaded;
    }

    void Awake()
    {
        Instance = this;
    }

    public void NativeAdInit()
    {
        NativeAppId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        NativeUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // When ads are removed, the IDs are set but the SDK is not initialized and no request is
        // made.
        if (Assets.Scripts.Data.PlayerData.Instance.RemvoeAd)
            return;

        MobileAds.Initialize(NativeAppId);

        nativeAdLoaded = false;
        RequestNativeAd();
    }

    public void RequestNativeAd()
    {
        Debug.Log("Begin request admob native ad");
        nativeAdLoaded = false;
        // Unsubscribing from the old loader stops a late result from it overwriting the ad of the
        // new request.
        ClearNativeAd();

        //init native ad request
        ab_AdLoader = new AdLoader.Builder(NativeUnitId).ForUnifiedNativeAd().Build();
        ab_AdLoader.OnUnifiedNativeAdLoaded += HandleNativeAdLoaded;
        ab_AdLoader.OnAdFailedToLoad += HandleNativeAdFailedToLoad;
        ab_AdLoader.LoadAd(new AdRequest.Builder().Build());
    }

    public void ClearNativeAd()
    {
        nativeAdLoaded = false;

        if (ab_AdLoader != null)
        {
            ab_AdLoader.OnUnifiedNativeAdLoaded -= HandleNativeAdLoaded;
            ab_AdLoader.OnAdFailedToLoad -= HandleNativeAdFailedToLoad;
            ab_AdLoader = null;
        }

        if (ab_NativeAd != null)
        {
            // Destroys the ad that items may still reference through their own copies.
            ab_NativeAd.Destroy();
            ab_NativeAd = null;
        }

        Debug.Log("Admob NativeAd was removed!");
    }

    #region admob UnifiedNativeAd callback
    private void HandleNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        Debug.Log("Admob Native-Ad Loaded");

        ab_NativeAd = args.nativeAd;
        nativeAdLoaded = true;
    }

    /// <summary>
    /// A failure leaves nativeAdLoaded false and starts no retry; a later RequestNativeAd is
    /// needed.
    /// </summary>
    private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Admob Native-Ad Loader fail event received with message: " + args.Message);
    }

    #endregion
}
