/*
 * Loads an Audience Network native ad into a Unity UI panel and shows its text and images.
 * LoadFbNative sets the placement id from Config.FbNativeID for the requested type, starts a
 * spinner tween and runs the loadNative coroutine unless one is already running. That coroutine
 * disposes any earlier ad, creates a new NativeAd, registers this object and its buttons for
 * impressions, hooks the ad events and calls LoadAd. The load handler fills the text fields and
 * starts the image downloads, and OnGUI later copies the sprites once they exist. Owners learn the
 * outcome through NativeSuccessed and NativeFailed.
 */
using System;
using System.Collections;
using AudienceNetwork;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
public class ADFbNative : MonoBehaviour
{
    /// <summary>
    /// Raised with NativeType.Facebook and an error text in three cases: the load fails, the loaded
    /// ad has neither an icon URL nor a title, or setting up the ad throws ("TryCatchError").
    /// </summary>
    public Action<NativeType ,string> NativeFailed;
    public Action<NativeType> NativeSuccessed;
    /// <summary>
    /// Holds the current ad. It is replaced on each load and disposed by loadNative,
    /// hideFacebookNative and OnDestroy.
    /// </summary>
    private NativeAd fb_NativeAd;
    /// <summary>
    /// True only after a load that returned content. When it is set, the next LoadFbNative disposes
    /// the ad before loading again.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Blocks overlapping loads. LoadFbNative sets it, and only the end of loadNative clears it.
    /// </summary>
    private bool isEnable;
    private string fbId;

    [Header("Common:")]
    public NativeRequestType Type;

    /// <summary>
    /// HideObjectIfError objects are switched off when a load starts and switched on again only
    /// after a successful load. Nothing in this class switches the ShowObjectIfError objects back
    /// on.
    /// </summary>
    public Transform[] HideObjectIfError;
    public Transform[] ShowObjectIfError;

    [Header("Text:")]
    public Text title;

    public Text socialContext;
    public Text body;

    [Header("Images:")]
    public Image coverImage;

    public Image coverImage1;
    public Image iconImage;

    [Header("Buttons:")]
    public Text callToAction;

    public Button callToActionButton;
    public Button callToActionButton1;
    public Button callToActionButton2;

    public GameObject AdContainer;
    public Action CloseAction;
    public Transform LoadingImgTrans;

    /// <summary>
    /// A call made while a load is running still updates Type and fbId but starts no new load.
    /// loadNative reads fbId only after its first wait, so a call made during that wait changes the
    /// id the pending load uses.
    /// </summary>
    public void LoadFbNative(NativeRequestType type)
    {
        if (LoadingImgTrans != null)
            LoadingImgTrans.DORotate(new Vector3(0, 0, -360), 1, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);
        Type = type;
        fbId = Config.FbNativeID[Type];
        if (isEnable) return;
        isEnable = true;
        // Both branches start the same load; the loaded case first unhooks and disposes the old ad
        // and clears isLoaded.
        if (isLoaded)
        {
            hideFacebookNative();
            isLoaded = false;
            StartCoroutine(loadNative(.1f, Type));
        }
        else
        {
            StartCoroutine(loadNative(.1f, Type));
        }
    }

    IEnumerator loadNative(float time, NativeRequestType type)
    {
        foreach (Transform s in HideObjectIfError)
        {
            s.gameObject.SetActive(false);
        }

        foreach (Transform s in ShowObjectIfError)
        {
            s.gameObject.SetActive(false);
        }

        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(time));
        Debug.Log($"#### Native ad start loading : {Type}   ID : {fbId}");
        try
        {
            // The old ad is unhooked and disposed before a new one is loaded.
            if (fb_NativeAd != null)
            {
                fb_NativeAd.NativeAdDidLoad -= nativeAdDidLoad;
                fb_NativeAd.NativeAdDidFailWithError -= nativeAdDidFailWithError;
                fb_NativeAd.NativeAdWillLogImpression -= nativeAdWillLogImpression;
                fb_NativeAd.NativeAdDidClick -= nativeAdDidClick;
                fb_NativeAd.Dispose();
                fb_NativeAd = null;
            }

            fb_NativeAd = new NativeAd(fbId);
            // The buttons registered for impressions depend on which are assigned. If
            // callToActionButton1 is null, only callToActionButton is registered, even when
            // callToActionButton2 is set.
            if (callToActionButton1 != null && callToActionButton2 != null)
            {
                fb_NativeAd.RegisterGameObjectForImpression(gameObject, new[] {callToActionButton, callToActionButton1, callToActionButton2});
            }
            else if (callToActionButton1 != null)
            {
                fb_NativeAd.RegisterGameObjectForImpression(gameObject, new[] {callToActionButton, callToActionButton1});
            }
            else
            {
                fb_NativeAd.RegisterGameObjectForImpression(gameObject, new[] {callToActionButton});
            }

            fb_NativeAd.NativeAdDidLoad += nativeAdDidLoad;
            fb_NativeAd.NativeAdDidFailWithError += nativeAdDidFailWithError;
            fb_NativeAd.NativeAdWillLogImpression += nativeAdWillLogImpression;
            fb_NativeAd.NativeAdDidClick += nativeAdDidClick;
            fb_NativeAd.LoadAd();
        }
        catch (Exception e)
        {
            // Any exception during setup disposes the partly built ad and reports the failure
            // through the normal failure handler.
            Debug.Log($"#### Native ad loading exception : {e.Message}");
            hideFacebookNative();
            nativeAdDidFailWithError("TryCatchError");
        }

        // isEnable stays set for a further twice the delay after LoadAd is called. With the 0.1
        // delay used here, new requests are dropped for about 0.1 + 0.2 = 0.3 real seconds from
        // the start.
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(time * 2));
        isEnable = false;
    }

    void OnLog(string msg)
    {
    }

    void nativeAdDidLoad()
    {
        Debug.Log("#### Facebook Native ad loaded.");

        OnLog("#### Facebook Loading images...");
        OnLog($"####{fb_NativeAd}");
        // The ad counts as empty only when both the icon URL and the title are missing; either one
        // is enough to show it.
        if (string.IsNullOrEmpty(fb_NativeAd.IconImageURL) && string.IsNullOrEmpty(fb_NativeAd.Title))
        {
            nativeAdDidFailWithError("Empty Info");
            return;
        }

        isLoaded = true;
        foreach (Transform s in HideObjectIfError)
        {
            s.gameObject.SetActive(true);
        }

        // The images download in coroutines on this component. OnGUI applies them when they become
        // available.
        StartCoroutine(fb_NativeAd.LoadIconImage(fb_NativeAd.IconImageURL));
        StartCoroutine(fb_NativeAd.LoadCoverImage(fb_NativeAd.CoverImageURL));

        if (title != null)
        {
            title.text = fb_NativeAd.Title;
        }

        if (body != null)
        {
            body.text = fb_NativeAd.Body;
        }

        if (socialContext != null)
        {
            socialContext.text = fb_NativeAd.SocialContext;
        }

        if (callToAction != null)
        {
            callToAction.text = fb_NativeAd.CallToAction;
        }

        // Listeners are notified before AdContainer is activated.
        NativeSuccessed?.Invoke(NativeType.Facebook);
        if (AdContainer != null)
        {
            if (!AdContainer.activeSelf)
                AdContainer.SetActive(true);
        }
    }

    void nativeAdDidFailWithError(string error)
    {
        isLoaded = false;
        NativeFailed?.Invoke(NativeType.Facebook, error);
        OnLog("#### Facebook Native ad failed to load with error: " + error);
    }

    void nativeAdWillLogImpression()
    {
        OnLog("#### Facebook Native ad logged impression.");
    }

    void nativeAdDidClick()
    {
        OnLog("#### Facebook Native ad clicked.");
    }

    /// <summary>
    /// Unhooks and disposes the ad only; isLoaded, the text fields and the containers are left as
    /// they are.
    /// </summary>
    public void hideFacebookNative()
    {
        if (fb_NativeAd != null)
        {
            fb_NativeAd.NativeAdDidLoad -= nativeAdDidLoad;
            fb_NativeAd.NativeAdDidFailWithError -= nativeAdDidFailWithError;
            fb_NativeAd.NativeAdWillLogImpression -= nativeAdWillLogImpression;
            fb_NativeAd.NativeAdDidClick -= nativeAdDidClick;
            fb_NativeAd.Dispose();
            fb_NativeAd = null;
        }

        OnLog("#### Facebook NativeAd was destroyed!");
    }

    public void HideNativeAd()
    {
        if (AdContainer != null)
        {
            AdContainer.SetActive(false);
        }
    }

    public void CloseParentPanel()
    {
        CloseAction?.Invoke();
    }

    /// <summary>
    /// Polls on every GUI event. The first time a cover sprite exists, the spinner tween is killed
    /// and the spinner is hidden.
    /// </summary>
    private void OnGUI()
    {
        if (fb_NativeAd != null)
        {
            if (coverImage != null && fb_NativeAd.CoverImage != null)
            {
                if (!coverImage.gameObject.activeSelf)
                    coverImage.gameObject.SetActive(true);
                coverImage.sprite = fb_NativeAd.CoverImage;
                if (LoadingImgTrans != null)
                {
                    LoadingImgTrans.DOKill();
                    LoadingImgTrans.gameObject.SetActive(false);
                }
            }

            if (coverImage1 != null && fb_NativeAd.CoverImage != null)
            {
                if (!coverImage1.gameObject.activeSelf)
                    coverImage1.gameObject.SetActive(true);
                coverImage1.sprite = fb_NativeAd.CoverImage;
            }

            if (iconImage != null && fb_NativeAd.IconImage != null)
            {
                if (!iconImage.gameObject.activeSelf)
                    iconImage.gameObject.SetActive(true);
                iconImage.sprite = fb_NativeAd.IconImage;
            }
        }
    }

    private void OnDestroy()
    {
        if (fb_NativeAd != null)
        {
            fb_NativeAd.Dispose();
            fb_NativeAd = null;
        }

        hideFacebookNative();
    }
}
