using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Util;
using UnityUtilities.Models;
using Beebyte.Obfuscator;
using UnityUtilities;


public class ADController : MonoBehaviour
{
    public static ADController Init;

    void Awake()
    {
        if (Init == null)
            Init = this;
        else if (Init != this)
        {
            Destroy(gameObject);
            return;
        }
    }

    void Start()
    {
        //init ad
        var settings = new UnityUtilities.Models.AdSettings()
        {
            AutoRefreshBanner = false,
            Providers = new Dictionary<AdProviderName, AdProvider>()
            {
                 { AdProviderName.Admob, new AdProvider() {
                          Name = AdProviderName.Admob,
          #if UNITY_EDITOR
                          BannerUnitId = "ca-app-pub-3940256099942544/6300978111",
                          FullscreenUnitId = "ca-app-pub-3940256099942544/1033173712",
          #elif UNITY_ANDROID
                          BannerUnitId = "ADMOB_ANDROID_BANNER_UNIT_ID",
                          FullscreenUnitId = "ADMOB_ANDROID_FULLSCREEN_UNIT_ID",
          #elif UNITY_IPHONE
                          BannerUnitId = "ADMOB_IOS_BANNER_UNIT_ID",
                          FullscreenUnitId = "ADMOB_IOS_FULLSCREEN_UNIT_ID",
          #else
                          BannerUnitId = "unexpected_platform",
                          FullscreenUnitId = "unexpected_platform",
          #endif
                      }
                        }
            }

        };

        AdManager.Initialize(settings);


        //request banner and fullscreen
        AdManager.Instance.RequestBanner(AdProviderName.Admob, GoogleMobileAds.Api.AdPosition.Bottom);
        AdManager.Instance.RequestFullscreen(AdProviderName.Admob);

        //set callback
        AdManager.Instance.BannerFailed += AdManager_BannerFailed;
        AdManager.Instance.BannerLoaded += AdManager_BannerLoaded;
        AdManager.Instance.FullScreenFailed += AdManager_FullScreenFailed;
        AdManager.Instance.FullScreenLoaded += AdManager_FullScreenLoaded;
        AdManager.Instance.FullScreenClosed += AdManager_FullScreenClosed;

        AdmobNativeManager.Instance.NativeAdInit();
    }

    IEnumerator DelayShow()
    {
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(0.2f));
        AdManager.Instance.ShowBanner();
    }

    public void LoadLevelCheck(bool isshow, GoogleMobileAds.Api.AdPosition position = GoogleMobileAds.Api.AdPosition.Bottom)
    {
        if (Assets.Scripts.Data.PlayerData.Instance.RemvoeAd) isshow = false;
        _isShowBanner = isshow;

        if (isshow)
        {
            if (AdManager.Instance.IsBannerLoaded)
            {
                AdManager.Instance.ShowBanner();
            }
            else
            {
                AdManager.Instance.RequestBanner(AdProviderName.Admob, position);
            }
        }
        else
        {
            AdManager.Instance.HideBanner();
        }
    }
    public bool IsFullVisible
    {
        get
        {
            return AdManager.Instance.IsFullVisible;
        }
    }

    public bool IsBannerVisible
    {
        get
        {
            return AdManager.Instance.IsBannerVisible;
        }
    }

    public bool IsBannerLoaded
    {
        get
        {
            return AdManager.Instance.IsBannerLoaded;
        }
    }

    bool _isShowBanner = false;

    public bool BannerVisible
    {
        get
        {
            return _isShowBanner;
        }
    }
     
    #region ad
    const float AD_SIZE_DELTA = 0.8f;

    //刷新全畫面廣告
    public bool RefreshFullAd(int id)
    {
        Debug.Log("gametime: " + Assets.Scripts.Data.PlayerData.Instance.GetGameTimes());
        Debug.Log("noadtime:" + Assets.Scripts.Data.CommonSetting.Instance.NewPlayerNoAdGameTime);
        if (Assets.Scripts.Data.PlayerData.Instance.GetGameTimes() <= Assets.Scripts.Data.CommonSetting.Instance.NewPlayerNoAdGameTime)
            return false;

        OnLog("RefreshFullAd : " + id);
        bool isok = false;
        switch (id)
        {
            case 1:
                isok = RequestAdmobFull();
                break;
            
            default:
                break;
        }

        return isok;

    }

    #endregion

    public System.Action FullScreenFailedAction;
    public System.Action FullScreenClosedAction;

    void AdManager_BannerFailed(AdProviderName name, string msg)
    {
        Debug.Log("#### AdManager_BannerFailed : msg " + msg);
        AdManager.Instance.HideBanner();
    }

    void AdManager_BannerLoaded(AdProviderName _name)
    {
        Debug.Log("#### AdManager_BannerLoaded : name " + _name);
    }

    void AdManager_FullScreenFailed(AdProviderName _name, string _msg)
    {
        Debug.Log("#### AdManager_FullScreenFailed : " + _msg);

        if (FullScreenFailedAction != null)
        {
            FullScreenFailedAction();
        }
    }

    void AdManager_FullScreenLoaded(AdProviderName _name)
    {
        Debug.Log("#### AdManager_FullScreenLoaded");
    }

    void AdManager_FullScreenClosed(AdProviderName _name)
    {
        Debug.Log("#### AdManager_FullScreenClosed");

        //開啟之後 關閉 => 重上廣告

        RequestAdmobFull();

        Debug.Log("FullScreenClosedAction: " + (FullScreenClosedAction != null));
        if (FullScreenClosedAction != null)
        {
            FullScreenClosedAction();
        }
    }

    //Admob 請求全畫面廣告
    bool RequestAdmobFull()
    {
        OnLog("#### Begin show admob full ad");

        bool isok = false;
        if (AdManager.Instance.IsReady(AdProviderName.Admob, AdType.Fullscreen))
        {
            isok = true;
            AdManager.Instance.ShowFullscreen();
        }
        else
        {
            isok = false;
            AdManager.Instance.RequestFullscreen(AdProviderName.Admob);
        }

        return isok;
    }

    #region debug
    void OnLog(string msg)
    {

    }
    #endregion

    void OnDestroy()
    {
    }
}
