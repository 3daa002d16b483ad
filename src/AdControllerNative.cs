/*
 * Shows a native ad popup after a win and closes itself when no ad arrives. The popup starts
 * hidden through its CanvasGroup and asks ADFbNative for a Win ad. On success it becomes visible,
 * takes the back key, follows orientation changes, calls ADController.LoadLevelCheck with false
 * for the bottom position and sets up title scrolling. A failure closes it at once through
 * OnClick(0). OnClick unregisters everything, may request a full ad instead, destroys the popup
 * and calls LoadLevelCheck with true when WinPanel is active.
 */
using System;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class AdControllerNative : MonoBehaviour
{
    private CanvasGroup cvsGroup;
    private ADFbNative adFbNative;

    public RectTransform BtnClose;
    public RectTransform IconAd;
    public RectTransform BtnInstall;
    public Transform IconAdTransform;
    public Transform IconBtnTrans;
    public Transform TitleTransform;
    public Transform BodyTransform;
    public Transform CoverBg1Transform;
    public Transform CoverBg2Transform;
    public Transform CoverBtnTransform;
    private Text title;
    private RectTransform rect_title;

    private string key;

    /// <summary>
    /// The title width, in UI units, above which the title scrolls.
    /// </summary>
    private const float title_width_default = 360;
    private float move_time;
    private float delay_time;
    private bool isstay;
    /// <summary>
    /// Set once an ad has been shown. It makes later success calls no-ops and decides whether
    /// OnClick must remove the orientation handler.
    /// </summary>
    private bool isloadad;

    public Action OnAdClose;

    void Start()
    {
        cvsGroup = GetComponent<CanvasGroup>();
        cvsGroup.alpha = 0;
        cvsGroup.interactable = false;
        cvsGroup.blocksRaycasts = false;
        adFbNative = GetComponent<ADFbNative>();
        // The load is requested before the callbacks and the title are set. This works because
        // loadNative waits before creating the ad, so no callback can fire earlier.
        adFbNative.LoadFbNative(NativeRequestType.Win);
        adFbNative.NativeSuccessed = NativeSuccessed;
        adFbNative.NativeFailed = NativeFailed;
        title = transform.Find("title_bg/cover_title/title").GetComponent<Text>();
        rect_title = title.GetComponent<RectTransform>();
    }

    private bool BackKeyPressed(string key)
    {
        OnClick(1);
        return false;
    }

    CanvasScaler UICanvasScaler;

    /// <summary>
    /// Option 0 without a shown ad asks ADController.RefreshFullAd(1); if that returns true,
    /// OnAdClose is skipped. Option 1 closes without that request.
    /// </summary>
    public void OnClick(int i)
    {
        bool IsNewAd = false;
        if (isloadad)
            DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        switch (i)
        {
            case 0:
                if (!isloadad)
                    IsNewAd = ADController.Init.RefreshFullAd(1);
                break;
            case 1:
                break;
        }

        BackKeyManager.Init.RescindDelegate(key);
        if (OnAdClose != null && !IsNewAd)
            OnAdClose();
        Debug.Log("facebook native destroyed");
        Destroy(gameObject);
        if (WinPanel.Instance != null && WinPanel.Instance.gameObject.activeSelf)
        {
            ADController.Init.LoadLevelCheck(true, AdPosition.Bottom);
        }
    }

    private void NativeFailed(NativeType nativeType, string s)
    {
        isloadad = false;
        OnClick(0);
    }

    /// <summary>
    /// Repeated success calls are ignored after the first, so the handlers and back key are
    /// registered only once.
    /// </summary>
    private void NativeSuccessed(NativeType nativeType)
    {
        if (isloadad)
            return;
        isloadad = true;
        ADController.Init.LoadLevelCheck(false, AdPosition.Bottom);
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc("AdControllerNative", BackKeyPressed, false, 1f);

        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
        cvsGroup.alpha = 1;
        cvsGroup.interactable = true;
        cvsGroup.blocksRaycasts = true;

        // The width is estimated as 20 per character plus 60. For example, an 18-character title
        // gives 420, which exceeds 360. With a previous width of 360 this gives move_time = 420 /
        // 360 * 2.5 ≈ 2.92 and an x offset of 210 - 180 = 30. A title of 15 characters gives
        // exactly 360 and does not scroll.
        float title_width = title.text.Length * 20 + 60;
        if (title_width > title_width_default)
        {
            var preWidth = rect_title.sizeDelta.x;
            move_time = title_width / preWidth * 2.5f;
            rect_title.sizeDelta = new Vector2(title_width, rect_title.sizeDelta.y);
            rect_title.localPosition = new Vector3(title_width / 2 - preWidth / 2, rect_title.localPosition.y);
            delay_time = 0;
            isstay = true;
        }
    }

    /// <summary>
    /// DeviceChange.orientation values up to 2 use the 480x800 reference layout; all other values
    /// use 800x480. CoverBg2Transform is optional and is skipped when null.
    /// </summary>
    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
            UICanvasScaler = GetComponent<CanvasScaler>();

        if (DeviceChange.orientation <= 2)
        {
            UICanvasScaler.referenceResolution = new Vector2(480, 800);
            IconAdTransform.localPosition = new Vector3(0, -170, 0);
            IconBtnTrans.localPosition = new Vector3(0, -170, 0);
            TitleTransform.localPosition = new Vector3(0, -295, 0);
            BodyTransform.localPosition = new Vector3(0, -350, 0);
            BtnInstall.anchoredPosition = new Vector2(0, 380);
            CoverBg1Transform.localPosition = new Vector3(0, 180, 0);
            CoverBtnTransform.localPosition = new Vector3(0, 180, 0);
            if (CoverBg2Transform != null)
            {
                CoverBg2Transform.localPosition = new Vector3(0, 180, 0);
                CoverBg2Transform.rotation = Quaternion.Euler(0, 0, 12);
            }
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(800, 480);
            IconAdTransform.localPosition = new Vector3(0, -40, 0);
            IconBtnTrans.localPosition = new Vector3(0, -40, 0);
            TitleTransform.localPosition = new Vector3(0, -110, 0);
            BodyTransform.localPosition = new Vector3(0, -145, 0);
            BtnInstall.anchoredPosition = new Vector2(0, 45);
            CoverBg1Transform.localPosition = new Vector3(0, 120, 0);
            CoverBtnTransform.localPosition = new Vector3(0, 120, 0);
            if (CoverBg2Transform != null)
            {
                CoverBg2Transform.localPosition = new Vector3(0, 120, 0);
                CoverBg2Transform.rotation = Quaternion.Euler(0, 0, 8);
            }
        }
    }

    private void OnDestroy()
    {
        // Destroyed by another route than OnClick, the panel still drops its orientation handler.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// After at least 0.5 of accumulated wait, the title tweens to the negative of its current x,
    /// then waits again. The title therefore moves back and forth, for example between +30 and -30.
    /// </summary>
    private void Update()
    {
        if (isstay)
        {
            delay_time += GameHelper.Init.UnscaleDeltaTime(0.05f);

            if (delay_time >= .5f)
            {
                isstay = false;
                rect_title.DOLocalMoveX(-rect_title.localPosition.x, move_time, false).SetEase(Ease.InSine).SetUpdate(true).OnComplete(() =>
                {
                    delay_time = 0;
                    isstay = true;
                });
            }
        }
    }
}
