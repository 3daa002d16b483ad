/*
 * Shows the end-of-game win summary and routes the player to the next step. Awake points Instance
 * at this panel, sets the canvas camera and calls Show. Show lays out for the current orientation,
 * hooks native-ad results, uploads deal data, adds the score bonus, updates records and win
 * streaks, fills the portrait texts and copies them to landscape, registers the back key and may
 * start an ad. Buttons reach OnClick, whose handlers clear the board, start a game or open the
 * daily challenge, then call Hide, which undoes the orientation and back-key hooks and destroys
 * the panel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class WinPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently created panel.
    /// </summary>
    public static WinPanel Instance;
    public Image BtnMoreGame;
    public AdmobNativeItem NativeManager;
    public RectTransform AdItemRect;
    public RectTransform bgV;
    /// <summary>
    /// Read by Show to pick the daily-challenge branch; because Show runs from Awake, a value set
    /// by the caller after Instantiate does not affect that first call.
    /// </summary>
    public bool IsDailyChallenge;
    public ScaleEffect ScaleEffect;
    public Image MaskImage;
    public Image CrownImage;
    public Image RubyImage;

    [Header("Portrait")]
    public Text NewRecordText;

    public Text WinDealDescText;
    public Text FinishText;
    public Transform PanelTransform;
    public Text YourScoreText;
    public Text BestScoreText;
    public Text YourTimeText;
    public Text BestTimeText;
    public Text YourMoveText;
    public Text BestMoveText;
    public RectTransform ShareBtn;
    public GameObject NormalBtn;
    public GameObject ChallengeOkBtn;

    [Header("Landscape")]
    public Transform LandscapePanelTransform;

    public Text LandscapeNewRecordText;
    public Text LandscapeWinDealDescText;
    public Text LandscapeFinishText;
    public Text LandscapeYourScoreText;
    public Text LandscapeBestScoreText;
    public Text LandscapeYourTimeText;
    public Text LandscapeBestTimeText;
    public Text LandscapeYourMoveText;
    public Text LandscapeBestMoveText;

    private AEAd AEAd;
    private RectTransform rect;
    public GameObject LandscapeNormalBtn;
    public GameObject LandscapeChallengeOkBtn;

    private bool showSuccessEffect;
    private Canvas panelCanvas;
    private CanvasScaler UICanvasScaler;
    /// <summary>
    /// Reset at the start of Show and set true once an ad attempt is made there.
    /// </summary>
    private bool playad;

    private void Awake()
    {
        Instance = this;
        panelCanvas = transform.GetComponent<Canvas>();
        if (panelCanvas != null)
        {
            // Points the canvas at the game's main camera for rendering and pointer positions.
            panelCanvas.worldCamera = NewGamePage.Instance.MainCamera;
        }
        // Show runs here, during instantiation, so every field it reads must already hold its
        // serialized value.
        Show();
    }

    public void Show()
    {
        playad = false;
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }
        // Zero anchored position and zero offsets make the panel fill its parent's anchor area
        // exactly.
        rect.anchoredPosition3D = new Vector3(0f, 0f, 0f);
        rect.offsetMin = new Vector2(0f, 0f);
        rect.offsetMax = new Vector2(0f, 0f);
        transform.localScale = Vector3.one;
        // Each call adds one handler and Hide removes one, so repeated Show calls without Hide
        // leave extra handlers attached.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
        // Awake only runs on an active object, so the scale effect starts only when a later Show
        // finds the panel inactive.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            ScaleEffect.StartEffect();
        }
        NewGamePage.Instance.ShowFireworkEff();

        // Handlers go on before InitNativeAd so its result, whenever it arrives, reaches
        // NativeAdSuccessedAction or NativeAdFailedAction.
        NativeManager.NativeSuccessed += NativeAdSuccessedAction;
        NativeManager.NativeFailed += NativeAdFailedAction;
        NativeManager.InitNativeAd();

        if (!IsDailyChallenge)
        {
            if (!GameData.Instance.WinningDeal)
            {
                WinDealDescText.text = string.Empty;

                // Only a full 52-card restart list is uploaded; entries are joined with
                // underscores and the last one is cut, the way A, B, C would become A_B_C_ and
                // then A_B_C.
                if (GameData.Instance.PokerCardsListForRestart.Count == 52)
                {
                    var CardString = string.Empty;
                    for (int i = 0; i < GameData.Instance.PokerCardsListForRestart.Count; i++)
                    {
                        CardString = CardString + GameData.Instance.PokerCardsListForRestart[i]
                                                    .ToString() + "_";
                    }

                    if (CardString.Length > 0)
                    {
                        CardString = CardString.Substring(0, CardString.Length - 1);
                    }

                    NewGamePage.Instance.UploadNewWinDealData(CardString);
                }
            }
            else
            {
                // Winning deals upload their solution and show a description filled with the draw
                // status and the deal number.
                NewGamePage.Instance.UploadSolutionData();
                WinDealDescText.text = LanguageService.Instance.GetFromFile("UI", "Win.WinningDealDesc", string.Empty,
                    GameData.Instance.StartGameDrawStatue, GameData.Instance.WinningDealNumber);
            }
        }
        else
        {
            // Daily challenges show the challenge date as yyyy/MM/dd and swap both normal button
            // sets for the challenge OK buttons.
            WinDealDescText.text = LanguageService.Instance.GetFromFile("UI", "Win.DailyChallenge", string.Empty,
                GameData.Instance.DailyDateTime.ToString("yyyy/MM/dd"));

            NormalBtn.gameObject.SetActive(false);
            LandscapeNormalBtn.gameObject.SetActive(false);
            ChallengeOkBtn.gameObject.SetActive(true);
            LandscapeChallengeOkBtn.gameObject.SetActive(true);

            // On the third daily win before the notification setup has run, Show returns here, so
            // the score bonus, records, streaks, texts, back-key handler and ad steps below are
            // all skipped.
            if (PlayerData.Instance.DailyChallengeWinDate.Count == 3 && !PlayerData.Instance.NotFirstSetNotify)
            {
                GameRoot.Instance.SetNotificationFirst();
                return;
            }
        }

        GameData.Instance.IsContinue = false;

        var isBestScore = false;
        var isBestTime = false;
        var isBestMove = false;

        //分数
        if (GameData.Instance.StartGameDrawStatue == 0)
        {
            // A zero draw status is replaced by cardMode so the One and Three branches below can
            // match; any other value matches neither and leaves the best texts unset.
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        }

        // In No mode BestScoreText stays 0, while YourScoreText is set again from GameData.score
        // further down.
        if (GameData.Instance.scoreMode == (int) ScoreMode.No)
        {
            YourScoreText.text = "0";
            BestScoreText.text = "0";
        }
        else if (GameData.Instance.scoreMode == (int) ScoreMode.Standard)
        {
            // The time bonus is added before the record checks, so it counts toward high scores; a
            // playTotalTime of 350 adds 700000/350 = 2000.
            GameData.Instance.score += 700000/GameData.Instance.playTotalTime;

            if (GameData.Instance.StartGameDrawStatue == (int) CardMode.One)
            {
                // A record needs a strictly higher score; a tie keeps the old value and raises no
                // new-record flag.
                if (GameData.Instance.score > PlayerData.Instance.OneCardStandardHighScore)
                {
                    PlayerData.Instance.OneCardStandardHighScore = GameData.Instance.score;
                    isBestScore = true;
                }
                BestScoreText.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == (int) CardMode.Three)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsStandardHighScore)
                {
                    PlayerData.Instance.ThreeCardsStandardHighScore = GameData.Instance.score;
                    isBestScore = true;
                }
                BestScoreText.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
            }
        }
        else if (GameData.Instance.scoreMode == (int) ScoreMode.Vegas)
        {
            // Vegas scoring gets no time bonus, only the high-score comparison for each draw mode.
            if (GameData.Instance.StartGameDrawStatue == (int) CardMode.One)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardVegasHighScore)
                {
                    PlayerData.Instance.OneCardVegasHighScore = GameData.Instance.score;
                    isBestScore = true;
                }
                BestScoreText.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == (int) CardMode.Three)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsVegasHighScore)
                {
                    PlayerData.Instance.ThreeCardsVegasHighScore = GameData.Instance.score;
                    isBestScore = true;
                }
                BestScoreText.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
            }
        }

        //时间
        if (GameData.Instance.StartGameDrawStatue == (int) CardMode.One)
        {
            // A stored 0 means no record yet, so the first win always sets it; after that only a
            // strictly lower time replaces it.
            if (PlayerData.Instance.OneCardBestTime == 0 ||
                GameData.Instance.playTotalTime < PlayerData.Instance.OneCardBestTime)
            {
                PlayerData.Instance.OneCardBestTime = GameData.Instance.playTotalTime;
                isBestTime = true;
            }
            BestTimeText.text = GameHelper.CalculateTime(PlayerData.Instance.OneCardBestTime);
        }
        else if (GameData.Instance.StartGameDrawStatue == (int) CardMode.Three)
        {
            if (PlayerData.Instance.ThreeCardBestTime == 0 ||
                GameData.Instance.playTotalTime < PlayerData.Instance.ThreeCardBestTime)
            {
                PlayerData.Instance.ThreeCardBestTime = GameData.Instance.playTotalTime;
                isBestTime = true;
            }
            BestTimeText.text = GameHelper.CalculateTime(PlayerData.Instance.ThreeCardBestTime);
        }

        //Steps
        if (GameData.Instance.StartGameDrawStatue == (int) CardMode.One)
        {
            // Moves follow the same rule as time: 0 means unset, and only strictly fewer steps
            // replace the record.
            if (PlayerData.Instance.OneCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.OneCardBestStep
                )
            {
                PlayerData.Instance.OneCardBestStep = GameData.Instance.steps;
                isBestMove = true;
            }
            BestMoveText.text = PlayerData.Instance.OneCardBestStep.ToString();
        }
        else if (GameData.Instance.StartGameDrawStatue == (int) CardMode.Three)
        {
            if (PlayerData.Instance.ThreeCardBestStep == 0 ||
                GameData.Instance.steps < PlayerData.Instance.ThreeCardBestStep)
            {
                PlayerData.Instance.ThreeCardBestStep = GameData.Instance.steps;
                isBestMove = true;
            }
            BestMoveText.text = PlayerData.Instance.ThreeCardBestStep.ToString();
        }

        // The streak for the current draw mode grows by one for each win that reaches this point.
        if (GameData.Instance.StartGameDrawStatue == (int) CardMode.One)
        {
            PlayerData.Instance.OneCardWinStreak++;
        }
        else if (GameData.Instance.StartGameDrawStatue == (int) CardMode.Three)
        {
            PlayerData.Instance.ThreeCardWinStreak++;
        }

        YourScoreText.text = GameData.Instance.score.ToString();
        YourTimeText.text = GameHelper.CalculateTime(GameData.Instance.playTotalTime);
        YourMoveText.text = GameData.Instance.steps.ToString();

        // Builds the new-record line from the three flags; with the literal strings passed in, all
        // three give "New Best Score,Best Time and Best Moves", while score and moves alone give
        // "New Best Score and Best Moves".
        var recordText = string.Empty;
        if (isBestScore)
        {
            recordText = LanguageService.Instance.GetFromFile("UI", "Win.BestScore", "Best Score");
        }

        if (isBestTime)
        {
            if (!string.IsNullOrEmpty(recordText))
            {
                recordText += ",";
            }
            recordText += LanguageService.Instance.GetFromFile("UI", "Win.BestTime", "Best Time");
        }

        if (isBestMove)
        {
            if (!string.IsNullOrEmpty(recordText))
            {
                recordText += LanguageService.Instance.GetFromFile("UI", "Win.And", " and ");
            }
            recordText += LanguageService.Instance.GetFromFile("UI", "Win.BestMoves", "Best Moves");
        }

        if (!string.IsNullOrEmpty(recordText))
        {
            recordText = LanguageService.Instance.GetFromFile("UI", "Win.New", "New ") + recordText;
        }

        NewRecordText.text = recordText;

        // The plain finish text shows only when there is neither a record line nor a deal
        // description; landscape follows the same rule.
        FinishText.gameObject.SetActive(string.IsNullOrEmpty(NewRecordText.text) &&
                                        string.IsNullOrEmpty(WinDealDescText.text));

        LandscapeFinishText.gameObject.SetActive(string.IsNullOrEmpty(NewRecordText.text) &&
                                                 string.IsNullOrEmpty(WinDealDescText.text));

        transform.DOScaleZ(1f, 0.7f);

        // Random.Range with int bounds excludes the upper one, so the index runs from 0 to
        // Length-1; the chosen entry also supplies the link that OnClick opens.
        AEAd = MoreGameConfig.MoreGameAds[UnityEngine.Random.Range(0, MoreGameConfig.MoreGameAds.Length)];

        BtnMoreGame.sprite = (Res.SpriteGet("Moregame", AEAd.Icon));

        // Registered under the key WinPanel, which Hide uses to rescind this same handler.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("WinPanel", OnBackKeyPressed);

        //Landscape
        LandscapeNewRecordText.text = NewRecordText.text;
        // Landscape texts copy the portrait ones, so this must come after every portrait text is
        // final.
        LandscapeWinDealDescText.text = WinDealDescText.text;

        LandscapeYourScoreText.text = YourScoreText.text;
        LandscapeBestScoreText.text = BestScoreText.text;

        LandscapeYourTimeText.text = YourTimeText.text;
        LandscapeBestTimeText.text = BestTimeText.text;

        LandscapeYourMoveText.text = YourMoveText.text;
        LandscapeBestMoveText.text = BestMoveText.text;

        // Ads are tried only when ads are not removed and the game count strictly exceeds the
        // new-player threshold.
        if (!PlayerData.Instance.RemvoeAd
            && PlayerData.Instance.GetGameTimes() > CommonSetting.Instance.NewPlayerNoAdGameTime)
        {
            Debug.Log("Try show VungleAd: " + GameData.Instance.VunglePlayCount + "," +
                      VungleHelper.Instance.AdPlayable() + "," + Vungle.isAdvertAvailable());

            // Vungle is tried while its count is under Config.VunglePlayCount; a successful play
            // bumps the count, otherwise the native ad controller prefab is created and playad is
            // still set true.
            if (GameData.Instance.VunglePlayCount < Config.VunglePlayCount)
            {
                playad = VungleHelper.Instance.PlayAd(string.Empty);
            }
            if (playad)
            {
                GameData.Instance.VunglePlayCount++;
            }
            else
            {
                playad = true;
                GameObject ad = Instantiate(Resources.Load("Prefabs/AdControllerNative")) as GameObject;
            }
        }
    }

    /// <summary>
    /// Hides both layouts first so exactly one ends up active, then sets the matching reference
    /// resolution and ad position; Unknown orientation also takes the portrait layout.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        PanelTransform.gameObject.SetActive(false);
        LandscapePanelTransform.gameObject.SetActive(false);
        if (UICanvasScaler == null) UICanvasScaler = GetComponent<CanvasScaler>();
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            PanelTransform.gameObject.SetActive(true);
            AdItemRect.anchoredPosition = new Vector2(0, -190f);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            LandscapePanelTransform.gameObject.SetActive(true);
            AdItemRect.anchoredPosition = new Vector2(-230f, 50f);
        }
    }

    /// <summary>
    /// The back key acts as the Cancel button.
    /// </summary>
    private bool OnBackKeyPressed(string args)
    {
        OnClick((int) MenuType.Cancel);
        return false;
    }

    /// <summary>
    /// Undoes Show's orientation and back-key hooks and asks for a fresh native ad, then
    /// deactivates at once and destroys after 0.1 seconds, so code after a Hide call still runs in
    /// this frame.
    /// </summary>
    public void Hide()
    {
        PopupManager.Instance.IsPopupPanel = false;
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        ADController.Init.LoadLevelCheck(false, GoogleMobileAds.Api.AdPosition.Top);
        BackKeyManager.Init.RescindDelegate("WinPanel");
        AdmobNativeManager.Instance.RequestNativeAd();

        if (gameObject != null)
        {
            gameObject.SetActive(false);
            Destroy(gameObject, 0.1f);
        }
    }

    /// <summary>
    /// Plays the click sound when GameRoot exists, then dispatches by MenuType; any other index
    /// only plays the sound.
    /// </summary>
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
        switch (index)
        {
            case (int) MenuType.Cancel:
                AfterAdOk();
                break;
            case (int) MenuType.Confirm:
                AfterAdNewGame();
                break;
            case (int) MenuType.AEAd:
                Application.OpenURL(AEAd.LinkAndroid);
                break;
            case (int) MenuType.DailyChallenge:
                ShowChallenge();
                break;
        }
    }

    /// <summary>
    /// Ad-finish callbacks are cleared first so a later ad close does not run an action left over
    /// from this panel.
    /// </summary>
    public void AfterAdOk()
    {
        ADController.Init.FullScreenClosedAction = null;
        VungleHelper.Instance.OnAdFinishAction = null;
        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.SetNewGameEffect(true);
        Hide();
    }

    /// <summary>
    /// Follows the same flow as AfterAdNewGame, except that it leaves FullScreenClosedAction as it
    /// is and calls StartWinDealGame and StartGame without the false argument.
    /// </summary>
    public void StartNewGame()
    {
        VungleHelper.Instance.OnAdFinishAction = null;
        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.ClearReplayStatus();
        if (GameData.Instance.IsContinue)
        {
            GameData.Instance.IsContinue = false;
        }
        if (GameData.Instance.WinningDeal)
        {
            NewGamePage.Instance.StartWinDealGame();
        }
        else
        {
            // Outside a winning deal, the next game takes its scoring and draw settings from
            // CommonSetting: Draw3 gives cardMode 3, otherwise 1, and UpLoadDraw3 mirrors that.
            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
            GameData.Instance.ChangeDrawMode = false;
            GameData.Instance.Intial();
            NewGamePage.Instance.StartGame();
        }

        Hide();
    }

    public void AfterAdNewGame()
    {
        ADController.Init.FullScreenClosedAction = null;
        VungleHelper.Instance.OnAdFinishAction = null;
        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.ClearReplayStatus();
        if (GameData.Instance.IsContinue)
            GameData.Instance.IsContinue = false;
        if (GameData.Instance.WinningDeal)
        {
            NewGamePage.Instance.StartWinDealGame(false);
        }
        else
        {
            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
            GameData.Instance.ChangeDrawMode = false;
            GameData.Instance.Intial();
            NewGamePage.Instance.StartGame(false);
        }
        Hide();
    }

    public void ClickShare()
    {
        var welcome = LanguageService.Instance.GetFromFile("UI","StyleSetting.ShareTitle1", "What a fun solitaire game!");
        PELDEFENNativeShare.Instance.ShareWithNative(welcome);
    }

    /// <summary>
    /// Success makes the background 780 tall and drops the share button to -450, 100 units more
    /// than the failure layout, which leaves room for the ad.
    /// </summary>
    public void NativeAdSuccessedAction(NativeType type, NativeRequestType requestType)
    {
        Debug.Log("Winpanel: Native Ad Successed Action");
        bgV.sizeDelta = new Vector2(bgV.sizeDelta.x, 780f);
        bgV.anchoredPosition = new Vector2(0, 10f);

        ShareBtn.anchoredPosition = new Vector2(0, -450f);
    }

    public void NativeAdFailedAction(NativeType type, NativeRequestType requestType)
    {
        bgV.sizeDelta = new Vector2(bgV.sizeDelta.x, 680f);
        bgV.anchoredPosition = new Vector2(0, 60f);


        ShareBtn.anchoredPosition = new Vector2(0, -350f);
    }

    /// <summary>
    /// Hides this panel, then opens the daily challenge panel, instantiating its prefab when no
    /// instance exists; reading Instance right after Instantiate needs that panel to set it while
    /// it is being created.
    /// </summary>
    public void ShowChallenge()
    {
        VungleHelper.Instance.OnAdFinishAction = null;
        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.SetNewGameEffect(true);
        Hide();

        if (DailyChallengePanel.Instance == null)
            Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));

        if (!DailyChallengePanel.Instance.gameObject.activeSelf)
            DailyChallengePanel.Instance.Show();
    }

    public void ShowChallengeAfterAd()
    {
        StartCoroutine(CheckShowChallengeAfterAd());
    }

    /// <summary>
    /// Waits 0.2 seconds, then runs the ShowChallenge steps and also clears FullScreenClosedAction;
    /// the delayed destroy in Hide lets the lines after it finish.
    /// </summary>
    public IEnumerator CheckShowChallengeAfterAd()
    {
        yield return new WaitForSeconds(0.2f);

        Debug.Log("action: ShowChallengeAfterAd");
        ADController.Init.FullScreenClosedAction = null;
        VungleHelper.Instance.OnAdFinishAction = null;
        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.SetNewGameEffect(true);
        Hide();

        if (DailyChallengePanel.Instance == null)
            Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));

        if (!DailyChallengePanel.Instance.gameObject.activeSelf)
            DailyChallengePanel.Instance.Show();
    }
}
