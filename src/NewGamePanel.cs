/*
 * Implements a slide-in menu of new-game choices, loaded lazily from a prefab and kept as a
 * singleton. Show slides the panel up and turns off raycasts on every active Image and Text except
 * the BesideGraphicInScene graphics. It also subscribes to orientation changes and the back key,
 * and Hide reverses each of these. Hide also destroys any native ad item and requests a new ad.
 * Once GetGameTimes exceeds NewPlayerNoAdGameTime, an ad item is created after the slide-in or
 * when FbNativeFailed is called. OnClick maps button indices to the game actions.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NewGamePanel : MonoBehaviour
{
    /// <summary>
    /// The first access instantiates the prefab under NewGamePage.Instance.UIParent, so NewGamePage
    /// must already exist. Later accesses reuse the cached component; once that object is
    /// destroyed, Unity's null check makes the next access create it again.
    /// </summary>
    public static NewGamePanel Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/NewGamePanel_Main"), NewGamePage.Instance.UIParent) as GameObject;
                _instance = go.GetComponent<NewGamePanel>();
            }
            return _instance;
        }
    }

    private static NewGamePanel _instance;
    public Transform PanelTransform;
    public Image UIMask;

    /// <summary>
    /// Non-null only between InitAdmobNative and Hide; the orientation handler checks it before
    /// showing or hiding the ad.
    /// </summary>
    private AdmobNativeItem AdmobNativeItem;

    public GameObject AdmobNativeObject;
    public GameObject FbNativeObject;

    /// <summary>
    /// Set by Hide and cleared by Show. While it is set, a second Hide returns at once and OnClick
    /// ignores presses during the slide-out.
    /// </summary>
    private bool hide = false;

    private Image[] allImageInScene;
    private Text[] allTextInScene;
    /// <summary>
    /// These graphics stay clickable while the panel is up. CancelAllRaycast switches them on
    /// without recording them, so restoring leaves them on.
    /// </summary>
    public List<MaskableGraphic> BesideGraphicInScene;

    /// <summary>
    /// These lists record only graphics whose raycastTarget was true and was switched off here.
    /// Restoring them alone leaves graphics that were already off untouched.
    /// </summary>
    private List<Image> restoreChangedImageInScene;
    private List<Text> restoreChangedTextInScene;

    private void Awake()
    {
        restoreChangedImageInScene = new List<Image>();
        restoreChangedTextInScene = new List<Text>();
    }

    public void FbNativeFailed(NativeType nativeType, string s)
    {
        InitAdmobNative();
    }

    public void InitAdmobNative()
    {
        Debug.Log("start init admob native");
        // Each call instantiates a new item from AdmobNativeObject. Closing the ad runs this
        // panel's Close, and an ad failure lets the mask catch raycasts again.
        AdmobNativeItem = Instantiate(AdmobNativeObject, transform).GetComponent<AdmobNativeItem>();
        AdmobNativeItem.CloseAction += Close;
        AdmobNativeItem.NativeFailed += NativeAdFailed;

        // On long screens the ad item is moved to y 850.
        if (GameHelper.CheckLongScreen())
        {
            AdmobNativeItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 850);
        }

        if (DeviceChange.orientation <= 2)
        {
            AdmobNativeItem.InitNativeAd();
        }
        else
        {
            AdmobNativeItem.HideNativeAd();
        }
    }

    private bool firstshow = true;

    public void Show()
    {
        UIMask.gameObject.SetActive(true);
        UIMask.color = new Color(0, 0, 0, 0.5f);
        // firstshow must be true before the handler runs, because the handler uses it to
        // reactivate the object that was just deactivated. This lets the current orientation's
        // layout apply before the panel is seen.
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        // DOKill(true) completes a running tween, such as Hide's slide-out. Its OnComplete
        // therefore deactivates PanelTransform now, before the activation check below, not after
        // it.
        PanelTransform.DOKill(true);
        hide = false;
        DeviceChangeOnOnOrientationChange();
        if (!PanelTransform.gameObject.activeSelf)
        {
            PanelTransform.gameObject.SetActive(true);
        }
        // The default target is y 305. On long screens it is 340 for orientation values up to 2
        // and 320 otherwise.
        float toPos = 305f;
        if (GameHelper.CheckLongScreen())
        {
            if (DeviceChange.orientation <= 2)
            {
                toPos = 340;
            }
            else
            {
                toPos = 320;
            }
        }
        CancelAllRaycast();
        // SetUpdate(true) runs the slide on unscaled time, so it still moves when Time.timeScale
        // is 0.
        PanelTransform.DOLocalMoveY(toPos, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(()=>
        {
            // The ad item is created only after the slide-in finishes and only past the game-count
            // threshold; in orientation values up to 2 the mask also stops catching raycasts.
            if (PlayerData.Instance.GetGameTimes() > CommonSetting.Instance.NewPlayerNoAdGameTime)
            {
                if (DeviceChange.orientation <= 2)
                {
                    UIMask.raycastTarget = false;
                }
                InitAdmobNative();
            }
        });
        BackKeyManager.Init.ReceiveDelegateArgsFunc("NewGamePanel", OnBackKeyPressed);
    }

    /// <summary>
    /// This handler never creates an ad item; it only shows or hides one that InitAdmobNative made.
    /// For values above 2 the mask catches raycasts again even when no item exists.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        if (DeviceChange.orientation <= 2)
        {
            if (AdmobNativeItem != null)
            {
                if (PlayerData.Instance.GetGameTimes() > CommonSetting.Instance.NewPlayerNoAdGameTime)
                {
                    UIMask.raycastTarget = false;
                    AdmobNativeItem.InitNativeAd();
                }
            }
        }
        else
        {
            if (AdmobNativeItem != null)
            {
                AdmobNativeItem.HideNativeAd();
            }
            UIMask.raycastTarget = true;
        }

        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

    private bool OnBackKeyPressed(string args)
    {
        OnClick(0);
        // Returns false after handling the back key.
        return false;
    }

    public void Hide()
    {
        if (hide) return;

        hide = true;
        UIMask.gameObject.SetActive(false);
        // DOKill without completion stops the slide-in where it is and skips its OnComplete, so no
        // ad item is created after the panel is hidden.
        PanelTransform.DOKill();
        if (AdmobNativeItem != null)
        {
            Destroy(AdmobNativeItem.gameObject);
            AdmobNativeItem = null;
        }

        RestoreChangedRaycastItem();
        AdmobNativeManager.Instance.RequestNativeAd();
        
        // The panel slides to y -443 and is deactivated at the end; a Show during this slide
        // finishes it early through DOKill(true).
        PanelTransform.DOLocalMoveY(-443, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
        {
            PanelTransform.gameObject.SetActive(false);
        });
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        BackKeyManager.Init.RescindDelegate("NewGamePanel");
    }

    public void Close()
    {
        Hide();
        // Mirrors case 0 of OnClick, but without its hide guard and click sound.
        if (GameData.Instance.state != GameState.Playing)
        {
            NewGamePage.Instance.SetNewGameEffect(true);
        }
    }

    public void OnClick(int index)
    {
        // Presses are ignored once Hide has run, until the next Show.
        if (hide) return;

        if (GameRoot.Instance != null)
            GameRoot.Instance.PlayOneShot("button_click");

        switch (index)
        {
            case 0:
                Hide();
                if (GameData.Instance.state != GameState.Playing)
                {
                    NewGamePage.Instance.SetNewGameEffect(true);
                }
                break;
            case 1:
                Hide();  
                if (GameData.Instance.IsContinue)
                {
                    GameData.Instance.IsContinue = false;
                }
                NewGamePage.Instance.ClearReplayStatus();
                // The settings are copied into the new game: cardMode is 3 when Draw3 is on and 1
                // otherwise, and StartGameDrawStatue and UpLoadDraw3 follow it.
                GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                GameData.Instance.ChangeDrawMode = false;
                GameData.Instance.DailyChallenge = false;
                // Called with the current state before Intial runs.
                GameEventManager.CheckOnGameLose(GameData.Instance.state);
                GameData.Instance.Intial();
                NewGamePage.Instance.StartGame(true);
                break;
            case 2:
                Hide();
                // Unlike case 1, the current cardMode and scoreMode are kept, and IsRestart is set
                // only after Intial.
                GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                GameEventManager.CheckOnGameLose(GameData.Instance.state);
                GameData.Instance.Intial();
                GameData.Instance.IsRestart = true;
                NewGamePage.Instance.StartGame(true);
                break;
            case 3:
                // Here the game is started before the panel hides, the reverse of cases 1 and 2.
                NewGamePage.Instance.StartWinDealGame(true);
                Hide();
                break;
            case 4:
                // The prefab is instantiated only when no DailyChallengePanel instance exists, and
                // Show is then called through Instance. Without time sync an alert is shown
                // instead; Hide runs in both cases.
                if (TimeManager.Init.Sync)
                {
                    if (DailyChallengePanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                    }
                    DailyChallengePanel.Instance.Show();
                }
                else
                {
                    AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
                }
                Hide();
                break;
        }
    }

    public void NativeAdFailed(NativeType type, NativeRequestType requestType)
    {
        // Lets the dimming mask block clicks again when the ad fails.
        UIMask.raycastTarget = true;
    }

    private void CancelAllRaycast()
    {
        Debug.Log("Cancel Raycast");
        // FindObjectsOfType returns only active objects, so inactive graphics are neither changed
        // nor recorded for restore.
        allImageInScene = FindObjectsOfType<Image>();
        for (int i = 0; i < allImageInScene.Length; i++)
        {
            if (allImageInScene[i] != null)
            {
                if (allImageInScene[i].raycastTarget)
                {
                    restoreChangedImageInScene.Add(allImageInScene[i]);
                    allImageInScene[i].raycastTarget = false;
                }
            }
        }

        allTextInScene = FindObjectsOfType<Text>();
        for (int i = 0; i < allTextInScene.Length; i++)
        {
            if (allTextInScene[i] != null)
            {
                if (allTextInScene[i].raycastTarget)
                {
                    restoreChangedTextInScene.Add(allTextInScene[i]);
                    allTextInScene[i].raycastTarget = false;
                }
            }
        }

        if (BesideGraphicInScene != null)
        {
            for (int i = 0; i < BesideGraphicInScene.Count; i++)
            {
                if (BesideGraphicInScene[i] != null)
                    BesideGraphicInScene[i].raycastTarget = true;
            }
        }
    }

    public void RestoreChangedRaycastItem()
    {
        Debug.Log("Restore Raycast");
        // Both lists are cleared after restoring, so the next Show records afresh.
        if (restoreChangedImageInScene != null)
        {
            for (int i = 0; i < restoreChangedImageInScene.Count; i++)
            {
                if (restoreChangedImageInScene[i] != null)
                    restoreChangedImageInScene[i].raycastTarget = true;
            }
            // Cleared once restored, so the next show records afresh.
            restoreChangedImageInScene.Clear();
        }

        if (restoreChangedTextInScene != null)
        {
            for (int i = 0; i < restoreChangedTextInScene.Count; i++)
            {
                if (restoreChangedTextInScene[i] != null)
                    restoreChangedTextInScene[i].raycastTarget = true;
            }
            restoreChangedTextInScene.Clear();
        }
    }
}
