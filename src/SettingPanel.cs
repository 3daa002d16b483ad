/*
 * Drives the settings screen. Show hides the main game canvas, subscribes to banner and
 * orientation events, lays the panel out for the current orientation, and paints every toggle and
 * three-way selector from CommonSetting and PlayerData through Refresh. Button presses arrive in
 * OnClick as an integer index, change or set a CommonSetting value, then call Refresh for that
 * setting so the sprite matches the stored value. Sub-panels sit on a stack, so a mask click
 * closes the topmost sub-panel before the panel itself. Hide saves the settings, restores the main
 * canvas and removes the back-key, orientation and banner handlers that Show added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using GoogleMobileAds.Api;
using Language;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class SettingPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by sub-panels in their Start, so the panel must have awakened before
    /// any sub-panel starts.
    /// </summary>
    public static SettingPanel Instance;
    /// <summary>
    /// True from the end of Show until Hide runs.
    /// </summary>
    public bool IsThisPanelShow { get; private set; }

    public Button BtnSound;
    public Button BtnWinAnimation;
    public Button BtnDraw3;
    public Button BtnLeftHand;
    public Button BtnNotification;
    public RectTransform BtnRestore;
    public RectTransform BtnStatistic;
    public Image BtnRemoveAd;
    public MaskableGraphic RemoveAdItem;
    public Text RemoveAdText;
    public ScrollRect scrollRect;

    /// <summary>
    /// For every two-state toggle in Refresh, index 0 is the off sprite and index 1 is the on
    /// sprite.
    /// </summary>
    public Sprite[] BtnSwitch;
    /// <summary>
    /// Indexed by slot 0..2 and shared by the score row and the screen-direction row, so each array
    /// needs at least three entries.
    /// </summary>
    public Sprite[] ThreeBtnOn;
    public Sprite[] ThreeBtnOff;
    /// <summary>
    /// Needs at least three entries, because RefreshScoreItem indexes slots 0..2.
    /// </summary>
    public Text[] ScoreText;
    public Text[] ScreenDirText;

    public Image[] ScoreImgs;
    public Image[] ScreenImgs;

    /// <summary>
    /// Breathes while the list can still scroll down (see Update).
    /// </summary>
    public BreathEff DownTipEff;

    public Transform ArchieveRedPointImg;

    public RectTransform TopTransform;
    public RectTransform BottomTransform;
    public RectTransform BgTransform;

    public RectTransform ContentRect;

    /// <summary>
    /// Holds the open sub-panels, with the most recent on top. It is created in Start, so ClickMask
    /// and AddSubPanel2Stack depend on Start having run.
    /// </summary>
    [HideInInspector]
    private Stack<SettingPanelBase> settingSubPanels;

    private Canvas panelCanvas;
    /// <summary>
    /// Snapshot of the left-hand setting taken at Show.
    /// </summary>
    public bool currentLeftHand;

    /// <summary>
    /// Set by Show so that only the first layout pass afterwards reactivates the panel; every
    /// layout pass clears it.
    /// </summary>
    private bool firstshow;

    private CanvasScaler UICanvasScaler;

    public GameObject ChangeDrawConfirmItem;

    /// <summary>
    /// Also cleared in Hide, and by Update once the permission is seen as granted.
    /// </summary>
    public bool checkNotifyProcess;//标记打开通知设置，从系统设置返回后检查

    public CanvasGroup canvasGroup;

    void Awake()
    {
        Instance = this;
        panelCanvas = transform.GetComponent<Canvas>();
        // Dereferences NewGamePage.Instance without a null check whenever a Canvas is present, so
        // the game page must exist before this panel awakens.
        if (panelCanvas != null) transform.GetComponent<Canvas>().worldCamera = NewGamePage.Instance.MainCamera;
    }

    void Start()
    {

        settingSubPanels = new Stack<SettingPanelBase>();
    }

    // Update is called once per frame
    void Update()
    {

        // verticalNormalizedPosition is 1 at the top and 0 at the bottom, so the hint breathes
        // until the list is scrolled to within 10% of its end.
        DownTipEff.SetBreath(scrollRect.verticalNormalizedPosition>0.1f);

        //从系统通知设置返回后，更新通知开关状态
        if (checkNotifyProcess)
        {
            // Polled every frame while the flag is set; the first frame that sees permission
            // switches the stored setting on and stops polling.
            if (UnityUtilities.Android.AndroidPackageManager.CheckSystemNotify())
            {
                CommonSetting.Instance.NotificationOpen = true;
                Refresh(SettingType.Notification);
                checkNotifyProcess = false;
            }
        }
    }

    public void Show()
    {
        // The panel is deactivated first and is only turned back on by the layout pass below, so
        // it never appears with a stale layout.
        gameObject.SetActive(false);
        if (NewGamePage.Instance != null)
        {
            NewGamePage.Instance.RenderMainCanvas(false);
        }

        // Must be set before the layout call, because that call is what reactivates the object.
        firstshow = true;

        UnityUtilities.AdManager.Instance.ShowBannerAction += ShowBannerAction;


        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        // Called once by hand to lay out for the current orientation. Because firstshow is true,
        // this call also makes the panel visible.
        DeviceChangeOnOnOrientationChange();

        Refresh(SettingType.WinAnimation);
        Refresh(SettingType.Sound);
        Refresh(SettingType.Draw3);
        Refresh(SettingType.LeftHand);
        Refresh(SettingType.Notification);
        Refresh(SettingType.RemoveAd);

        BtnRestore.gameObject.SetActive(false);


        BtnStatistic.anchoredPosition = new Vector2(0, BtnStatistic.anchoredPosition.y);


        // ScoreMode 1, 2 and 3 map to slots 0, 1 and 2 through Refresh; any other value leaves the
        // score row as it was.
        if (CommonSetting.Instance.ScoreMode == 1)
        {
            Refresh(SettingType.ScoreNone);
        }
        else if (CommonSetting.Instance.ScoreMode == 2)
        {
            Refresh(SettingType.ScoreStandard);
        }
        else if (CommonSetting.Instance.ScoreMode == 3)
        {
            Refresh(SettingType.ScoreVegas);
        }

        // ScreenOrientation 1 is portrait, 2 is landscape and 0 is auto. These Refresh cases also
        // reapply the screen setting, and the fixed ones start the card rotation coroutine, so
        // they run on every Show.
        if (CommonSetting.Instance.ScreenOrientation == 1)
        {
            Refresh(SettingType.Portrait);
        }
        else if (CommonSetting.Instance.ScreenOrientation == 2)
        {
            Refresh(SettingType.Landscape);
        }
        else if (CommonSetting.Instance.ScreenOrientation == 0)
        {
            Refresh(SettingType.ScreenAuto);
        }

        currentLeftHand = CommonSetting.Instance.LeftHand;

        // Registered under the key "SettingPanel"; Hide rescinds the same key.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("SettingPanel", BackKeyPressed, false, 1);
        Refresh(SettingType.Archievement);

        IsThisPanelShow = true;
    }

    /// <summary>
    /// Values of DeviceChange.orientation up to 2 get the portrait layout (720x1280 reference), and
    /// higher values get the landscape layout (1280x720), which adds 50-unit side insets to the
    /// content and hides the banner.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        if (DeviceChange.orientation <= 2)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            //A8 330pm 可能banner没加载出来 reLoad
            ADController.Init.LoadLevelCheck(true, AdPosition.Bottom);

            // Resets the bottom bar to the no-banner offsets (10 and 130) before
            // ShowBannerAction(true) may raise them.
            BottomTransform.anchoredPosition = new Vector2(0, 10);

            BgTransform.offsetMin = new Vector2(0, 130);

            if(ADController.Init.IsBannerLoaded)
            {
                ShowBannerAction(true);
            }
            else
            {
                UnityUtilities.AdManager.Instance.BannerLoading();
            }

            TopTransform.anchoredPosition = new Vector2(0, -45);
            BgTransform.offsetMax = new Vector2(0, -105);

            ContentRect.offsetMin = new Vector2(0, ContentRect.offsetMin.y);

            ContentRect.offsetMax = new Vector2(0, ContentRect.offsetMax.y);

            // On long screens the top bar moves 40 units further down: the anchor goes from -45 to
            // -85 and the background top from -105 to -145.
            if (GameHelper.CheckLongScreen())
            {
                TopTransform.anchoredPosition = new Vector2(0, -85);
                BgTransform.offsetMax = new Vector2(0, -145);

            }


        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            BottomTransform.anchoredPosition = new Vector2(0, 10);
            BgTransform.offsetMin = new Vector2(0, 130);

            TopTransform.anchoredPosition = new Vector2(0, -45);
            BgTransform.offsetMax = new Vector2(0, -105);

            ContentRect.offsetMin = new Vector2(50, ContentRect.offsetMin.y);

            ContentRect.offsetMax = new Vector2(-50, ContentRect.offsetMax.y);
            UnityUtilities.AdManager.Instance.HideBanner();
            ShowBannerAction(false);


        }

        // Only the first layout pass after Show activates the object; later orientation changes
        // just relayout.
        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

    private bool BackKeyPressed(string args)
    {
        // Closes the panel on the back key; false is what is handed back to BackKeyManager.
        Hide();
        return false;
    }

    public void Hide()
    {
        IsThisPanelShow = false;
        checkNotifyProcess = false;

        // Persists every change OnClick made since Show. The banner reload below then uses the
        // saved ShowBanner value.
        CommonSetting.Instance.Save();
        gameObject.SetActive(false);
        if (NewGamePage.Instance != null)
        {
            NewGamePage.Instance.RenderMainCanvas(true);
        }

        Debug.Log("CommonSetting.Instance.ShowBanner: " + CommonSetting.Instance.ShowBanner);
        ADController.Init.LoadLevelCheck(CommonSetting.Instance.ShowBanner, AdPosition.Bottom);

        BackKeyManager.Init.RescindDelegate("SettingPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        UnityUtilities.AdManager.Instance.ShowBannerAction -= ShowBannerAction;

    }

    /// <summary>
    /// Updates the view for one setting. Most cases only swap sprites, but Notification may write
    /// false to the stored flag, and the screen cases also apply the orientation and update the
    /// main page's lock icon.
    /// </summary>
    public void Refresh(SettingType type)
    {
        switch (type)
        {
            case SettingType.WinAnimation:
                if (CommonSetting.Instance.WinAnimation)
                {
                    BtnWinAnimation.image.sprite = BtnSwitch[1];
                }
                else
                {
                    BtnWinAnimation.image.sprite = BtnSwitch[0];
                }
                break;
            case SettingType.Sound:
                if (CommonSetting.Instance.IsSound)
                {
                    BtnSound.image.sprite = BtnSwitch[1];
                }
                else
                {
                    BtnSound.image.sprite = BtnSwitch[0];
                }
                break;
            case SettingType.Draw3:
                if (CommonSetting.Instance.Draw3)
                {
                    BtnDraw3.image.sprite = BtnSwitch[1];
                }
                else
                {
                    BtnDraw3.image.sprite = BtnSwitch[0];
                }
                break;
            case SettingType.ScoreNone:
                RefreshScoreItem(0);
                break;
            case SettingType.ScoreStandard:
                RefreshScoreItem(1);
                break;
            case SettingType.ScoreVegas:
                RefreshScoreItem(2);
                break;
            case SettingType.LeftHand:
                if (CommonSetting.Instance.LeftHand)
                {
                    BtnLeftHand.image.sprite = BtnSwitch[1];
                }
                else
                {
                    BtnLeftHand.image.sprite = BtnSwitch[0];
                }
                break;
            case SettingType.RemoveAd:
                // Once ads are removed, the item stops receiving raycasts, so it can no longer be
                // clicked, and its text changes to the completed message.
                if (PlayerData.Instance.RemvoeAd)
                {
                    Debug.Log("hide iap");
                    BtnRemoveAd.gameObject.SetActive(false);
                    RemoveAdItem.raycastTarget = false;
                    RemoveAdText.text = LanguageService.Instance.GetFromFile("UI", "SettingPanel.RemoveAdComplete", string.Empty);
                }
                else
                {
                    Debug.Log("show iap");
                    BtnRemoveAd.gameObject.SetActive(true);
                    RemoveAdItem.raycastTarget = true;
                    RemoveAdText.text = LanguageService.Instance.GetFromFile("UI", "BuyIapPanel.RemoveAdDesc2", string.Empty);
                }
                break;
            case SettingType.Portrait:
                RefreshScreenDirItem(0);
                DeviceChange.InitScreenSetting();
                // Fixed orientations start the main page's delayed rotation coroutine and hide its
                // lock icon; auto only shows the icon.
                StartCoroutine(NewGamePage.Instance.DealCardDelayRotate());
                NewGamePage.Instance.btnScreenLockIcon.Show(false);
                break;
            case SettingType.Landscape:
                RefreshScreenDirItem(1);
                DeviceChange.InitScreenSetting();
                StartCoroutine(NewGamePage.Instance.DealCardDelayRotate());
                NewGamePage.Instance.btnScreenLockIcon.Show(false);
                break;
            case SettingType.ScreenAuto:
                RefreshScreenDirItem(2);
                DeviceChange.InitScreenSetting();
                NewGamePage.Instance.btnScreenLockIcon.Show(true);
                break;
            case SettingType.Notification:
                // The switch shows on only when both the stored preference and the system
                // permission are on. Otherwise the stored flag is forced to false so the two
                // agree.
                if (CommonSetting.Instance.NotificationOpen && UnityUtilities.Android.AndroidPackageManager.CheckSystemNotify())
                {
                    BtnNotification.image.sprite = BtnSwitch[1];
                }
                else
                {
                    CommonSetting.Instance.NotificationOpen = false;
                    BtnNotification.image.sprite = BtnSwitch[0];
                }
                break;
            case SettingType.Archievement:
                if (PlayerData.Instance.UncheckArchieve)
                {
                    ArchieveRedPointImg.gameObject.SetActive(true);
                }
                else
                {
                    ArchieveRedPointImg.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Indexes come from the UI buttons. Index 16 does nothing, and any index without a case (such
    /// as 8) only plays the click sound.
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
        switch (index)
        {
            case 0:
                ClickMask();
                break;
            case 1:
                // Show is called right after Instantiate, so the new object must have set
                // StatisticsPanel.Instance by then. The same pattern is used for the rules,
                // purchase and help panels.
                if (StatisticsPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/SettingPanel/StatisticsPanel"));
                }
                StatisticsPanel.Instance.Show();
                break;
            case 2:
                CommonSetting.Instance.WinAnimation = !CommonSetting.Instance.WinAnimation;
                Refresh(SettingType.WinAnimation);
                break;
            case 3:
                CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
                Refresh(SettingType.Sound);
                break;
            case 4:
                // During a winning deal whose solution check passes, the mode is not changed here;
                // a confirmation item opens, and ConfirmChangeDraw performs the same toggle.
                if (GameData.Instance.WinningDeal && NewGamePage.Instance.CheckWinDealSolution())
                {
                    ShowChangeDrawConfirm(true);
                }
                else
                {
                    CommonSetting.Instance.Draw3 = !CommonSetting.Instance.Draw3;
                    if (GameData.Instance != null)
                    {
                        // cardMode is 3 for draw-three and 1 for draw-one.
                        GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                        if (GameData.Instance.UpLoadDraw3)
                        {
                            GameData.Instance.UpLoadDraw3 = false;
                        }
                        GameData.Instance.ChangeDrawMode = true;
                        NewGamePage.Instance.CheckWinDealSolution();
                    }
                    Refresh(SettingType.Draw3);
                }
                break;
            case 5:
                CommonSetting.Instance.ScoreMode = 1;
                Refresh(SettingType.ScoreNone);
                break;
            case 6:
                CommonSetting.Instance.ScoreMode = 2;
                Refresh(SettingType.ScoreStandard);
                break;
            case 7:
                CommonSetting.Instance.ScoreMode = 3;
                Refresh(SettingType.ScoreVegas);
                break;
            case 9:
                string shareText = LanguageService.Instance.GetFromFile("UI", "StyleSetting.ShareTitle1", "What a fun solitaire game!");
                PELDEFENNativeShare.Instance.ShareWithNative(shareText);
                break;
            case 10:
                PopupManager.Instance.AddPopupAction(PopupPanel.RateUsPanel);
                break;
            case 11:
                if (RulesPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/SettingPanel/RulesPanel"));
                }
                RulesPanel.Instance.Show();
                break;
            case 12:
                // The OS, device type and device model are joined with no separator and appended
                // to the subject after the app version.
                string type = SystemInfo.operatingSystem + SystemInfo.deviceType + SystemInfo.deviceModel;
                UnityUtilities.Android.AndroidPackageManager.ContactUs("support@solitaire-help.example", "Solitaire Classic - Support " + UnityUtilities.Android.AndroidPackageManager.GetAppVersion() + "-" + type, string.Empty);
                break;
            case 13:
                Application.OpenURL("http://solitaire-help.example");
                break;
            case 14:
                CommonSetting.Instance.LeftHand = !CommonSetting.Instance.LeftHand;
                Refresh(SettingType.LeftHand);
                if (NewGamePage.Instance != null)
                {
                    NewGamePage.Instance.RefreshLeftHand();
                }
                break;
            case 15:
                if (ComfirmPurchasePanel.Instance == null)
                    Instantiate(Resources.Load("Prefabs/SettingPanel/Setting_ComfirmIAP"));
                ComfirmPurchasePanel.Instance.Show();
            break;
        case 16:
            break;
        case 17:
            if (HelpPanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/SettingPanel/HelpPanel"));
            }
            HelpPanel.Instance.Show();
            break;
        case 18:
            Application.OpenURL("http://solitaire-terms.example/");
            break;
        case 19://SetScreenPortrait
                CommonSetting.Instance.ScreenOrientation = 1;
                TryTrackScreenOrient();
                Refresh(SettingType.Portrait);
                break;
            case 20:
                CommonSetting.Instance.ScreenOrientation = 2;
                TryTrackScreenOrient();
                Refresh(SettingType.Landscape);
                break;
            case 21:
                CommonSetting.Instance.ScreenOrientation = 0;
                TryTrackScreenOrient();
                Refresh(SettingType.ScreenAuto);
                break;
            case 22:
                TryOpenNotification();

                break;
            case 23:
                // The achievement panel is built inside a queued popup action, so it opens only
                // when PopupManager runs that action.
                PopupManager.Instance.AddPopupAction(() =>
                {
                    var go = Instantiate(Resources.Load("Prefabs/AchievementPanel")) as GameObject;
                    if (go != null)
                    {
                        go.GetComponent<AchievementPanel>().Show();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Slot index is 0..2. Example: ScoreMode 3 gives index 2, so slot 2 gets ThreeBtnOn[2] and
    /// black text, while slots 0 and 1 get their off sprites and white text.
    /// </summary>
    public void RefreshScoreItem(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == index)
            {
                ScoreImgs[i].sprite = ThreeBtnOn[i];
                ScoreText[i].color = Color.black;
            }
            else
            {
                ScoreImgs[i].sprite = ThreeBtnOff[i];
                ScoreText[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// Uses the same scheme as the score row, with slot 0 for portrait, 1 for landscape and 2 for
    /// auto.
    /// </summary>
    public void RefreshScreenDirItem(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == index)
            {
                ScreenImgs[i].sprite = ThreeBtnOn[i];
                ScreenDirText[i].color = Color.black;
            }
            else
            {
                ScreenImgs[i].sprite = ThreeBtnOff[i];
                ScreenDirText[i].color = Color.white;
            }
        }
    }

    private void TryTrackScreenOrient()
    {
        AppsFlyerScript.Init.TrackScreenSetting();
    }

    /// <summary>
    /// A shown banner lifts the bottom bar from 10 to 120 and the background's bottom edge from 130
    /// to 240, which leaves 110 units for the banner.
    /// </summary>
    public void ShowBannerAction(bool show)
    {
        if(show)
        {
            BottomTransform.anchoredPosition = new Vector2(0, 120);
            BgTransform.offsetMin = new Vector2(0, 240);
        }
        else
        {
            BottomTransform.anchoredPosition = new Vector2(0, 10);
            BgTransform.offsetMin = new Vector2(0, 130);
        }
    }

    public void ClickMask()
    {
        Debug.Log(settingSubPanels.Count);
        // A mask click closes only the topmost sub-panel; the settings panel itself closes only
        // once the stack is empty.
        if (settingSubPanels.Count > 0)
        {
            //关闭子界面
            Debug.Log(settingSubPanels.Peek());
            settingSubPanels.Pop().Hide();
        }
        else
        {
            //关闭设置界面
            Hide();
        }
    }

    /// <summary>
    /// Removal pops only when subPanel is on top of the stack; otherwise the stack is left
    /// unchanged.
    /// </summary>
    public void AddSubPanel2Stack(SettingPanelBase subPanel, bool add)
    {
        if (add)
        {
            //添加子界面
            settingSubPanels.Push(subPanel);
        }
        else
        {
            //将子界面退出栈
            if (settingSubPanels.Count > 0 && settingSubPanels.Peek() == subPanel)
            {
                settingSubPanels.Pop();
            }
        }
    }

    public void ShowChangeDrawConfirm(bool show)
    {
        ChangeDrawConfirmItem.SetActive(show);
    }

    public void CancelChangeDraw()
    {
        ShowChangeDrawConfirm(false);
    }

    /// <summary>
    /// Runs the same steps as the non-confirm branch of OnClick case 4, after closing the
    /// confirmation item.
    /// </summary>
    public void ConfirmChangeDraw()
    {
        ShowChangeDrawConfirm(false);
        CommonSetting.Instance.Draw3 = !CommonSetting.Instance.Draw3;
        if (GameData.Instance != null)
        {
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            if (GameData.Instance.UpLoadDraw3)
            {
                GameData.Instance.UpLoadDraw3 = false;
            }
            GameData.Instance.ChangeDrawMode = true;
            NewGamePage.Instance.CheckWinDealSolution();
        }
        Refresh(SettingType.Draw3);
    }

    public void TryOpenNotification()
    {
        // On the first use, the first-time notification setup runs through GameRoot, and the flag
        // makes Update switch the setting on once the permission appears.
        if (!PlayerData.Instance.NotFirstSetNotify)
        {
            checkNotifyProcess = true;
            GameRoot.Instance.SetNotificationFirst();
            Refresh(SettingType.Notification);
            return;
        }
       
        // With the stored flag on, or the system permission granted, the stored flag is toggled.
        // Refresh then forces it back to false if the permission is missing. Example: stored off
        // with permission on becomes on; stored on with permission off becomes off.
        if (CommonSetting.Instance.NotificationOpen || UnityUtilities.Android.AndroidPackageManager.CheckSystemNotify())
        {
            CommonSetting.Instance.NotificationOpen = !CommonSetting.Instance.NotificationOpen;
            Refresh(SettingType.Notification);
        }
        else
        {
            //打开系统通知
            checkNotifyProcess = true;
            // Update watches checkNotifyProcess to catch the user's return from the system
            // settings.
            UnityUtilities.Android.AndroidPackageManager.OpenNotificationSetting();
        }
    }


    public void RenderPanel(bool show)
    {
        // Changes only the alpha, so the panel stays active. Sub-panels call this with false on
        // Start and with true in Hide.
        canvasGroup.alpha = show ? 1 : 0;
    }
}
