/*
 * Shows the win screen for a finished daily challenge in a portrait layout and a landscape layout,
 * both filled with the same texts. Show runs from Awake. It scores the game and updates the
 * per-draw-mode high score, best time, best moves and win streak in PlayerData. It also builds the
 * new-record line and, when the clock is synced, marks the challenge day as done and counts it for
 * its month. An orientation handler switches which layout and crown are visible. OnClick closes
 * the panel, restarts play, opens a more-game link, or, after an optional ad, leaves for the
 * DailyChallengePanel calendar through ShowChallenge or its after-ad coroutine
 * CheckShowChallengeAfterAd.
 */
using System;
using System.Collections;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Language;
using Assets.Scripts.Util;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeWinPanel : MonoBehaviour
{
    /// <summary>
    /// Points to the last panel whose Awake ran.
    /// </summary>
    public static DailyChallengeWinPanel Instance;

    /// <summary>
    /// The orientation handler moves this to the panel centre in portrait and 150 units lower in
    /// landscape.
    /// </summary>
    public GameObject PariticeSystem;
    [Header("Portrait")]
    public Transform PanelTransform;
    /// <summary>
    /// Show dims it to about 70% black, and leaving for the calendar with the success effect fades
    /// it to opaque.
    /// </summary>
    public Image MaskImage;
    /// <summary>
    /// Only the crown of the active layout is shown, and that same crown is cloned onto the
    /// calendar panel in ShowChallenge.
    /// </summary>
    public Image CrownImage;
    /// <summary>
    /// Hidden, with its landscape twin, when a past day is completed rather than today's challenge.
    /// </summary>
    public Image RubyImage;
    //show text
    public Text NewRecordText;

    /// <summary>
    /// Show fills the portrait texts, then copies each one into its Landscape counterpart at the
    /// end, so both layouts show the same values.
    /// </summary>
    public Text WinDealText;
    public Text YourScoreText;
    public Text BestScoreText;
    public Text YourTimeText;
    public Text BestTimeText;
    public Text YourMoveText;
    public Text BestMoveText;

    /// <summary>
    /// Both more-game buttons get the icon of the same ad chosen in Show.
    /// </summary>
    public Button BtnMoreGame;

    /// <summary>
    /// Started only when Show activates a panel that was inactive.
    /// </summary>
    public ScaleEffect ScaleEffect;

    [Header("Landscape")]
    public Transform LandscapePanelTransform;

    public Image LandscapeCrownImage;
    public Image LandscapeRubyImage;
    
    //show text
    public Text LandscapeNewRecordText;

    

    public Text LandscapeWinDealDescText;
    public Text LandscapeYourScoreText;
    public Text LandscapeBestScoreText;
    public Text LandscapeYourTimeText;
    public Text LandscapeBestTimeText;
    public Text LandscapeYourMoveText;
    public Text LandscapeBestMoveText;

    public Button LandscapeBtnMoreGame;

    public ScaleEffect LandscapeScaleEffect;

    /// <summary>
    /// The more-game ad picked at random in Show; OnClick index 3 opens its Android link.
    /// </summary>
    private AEAd AEAd;
    private RectTransform rect;
    /// <summary>
    /// True when this win is the first completion recorded for the challenge day. It decides
    /// between the crown hand-off animation and a plain close when leaving for the calendar.
    /// </summary>
    private bool showSuccessEffect;

    // Use this for initialization
    private void Awake()
    {
        Instance = this;

        // Because Show runs from Awake, instantiating the prefab is enough to record the win and
        // display the panel.
        Show();
    }

    /// <summary>
    /// Set by Show and by the portrait branch of the orientation handler, and cleared at the end of
    /// that handler.
    /// </summary>
    private bool firstShow;

    private CanvasScaler UICanvasScaler;

    /// <summary>
    /// Records the result of the daily challenge and fills both layouts. The order matters: the
    /// time bonus is added before the high-score compare, the record flags are set by the compares
    /// before the record line is built, and the portrait texts are complete before they are copied
    /// to landscape at the end.
    /// </summary>
    public void Show()
    {
        if (rect == null)
            rect = GetComponent<RectTransform>();
        // Zero offsets make the rect match its anchors, and the scale is reset, so the panel
        // covers its parent area.
        rect.anchoredPosition3D = new Vector3(0, 0, 0);
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        transform.localScale = Vector3.one;

        // Awake only runs on an active object, so on the call from Awake this branch is skipped
        // and the scale effects do not start there.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);

            ScaleEffect.StartEffect();
            LandscapeScaleEffect.StartEffect();
        }
        firstShow = true;
        // Subscribes for later rotations and calls the handler once now, so the layout for the
        // current orientation is visible at once.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        MaskImage.color = new Color(0, 0, 0, 180 / 255f);

        // Plays the firework sound half a second later.
        StartCoroutine(DelayPlayAudio(0.5f));
        GameData.Instance.IsContinue = false;

        bool isNewScore = false, isBestTime = false, isBestStep = false;

        // Only draw modes 1 and 3 get best values below; any other value leaves the Best texts
        // unchanged.
        if (GameData.Instance.StartGameDrawStatue == 0) //select mode by initial GameData.Instance.cardMode
        {
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        }

        if (GameData.Instance.scoreMode == 1)
        {
            YourScoreText.text = "0";
            BestScoreText.text = "0";
        }
        else if (GameData.Instance.scoreMode == 2)
        //timed
        {
            // Timed scoring adds a bonus that shrinks as play time grows: a playTotalTime of 350
            // gives 700000 / 350 = 2000, and 700 gives 1000.
            GameData.Instance.score += 700000 / GameData.Instance.playTotalTime;

            // The high score is kept per draw mode and is only replaced when strictly beaten, so a
            // tie is not a new record.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardStandardHighScore)
                {
                    PlayerData.Instance.OneCardStandardHighScore = GameData.Instance.score;
                    isNewScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsStandardHighScore)
                {
                    PlayerData.Instance.ThreeCardsStandardHighScore = GameData.Instance.score;
                    isNewScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
            }
        }
        else if (GameData.Instance.scoreMode == 3)
        //Vegas
        {
            // Vegas compares the score without any time bonus against its own pair of
            // per-draw-mode highs.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                if (GameData.Instance.score > PlayerData.Instance.OneCardVegasHighScore)
                {
                    PlayerData.Instance.OneCardVegasHighScore = GameData.Instance.score;
                    isNewScore = true;
                }

                BestScoreText.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                if (GameData.Instance.score > PlayerData.Instance.ThreeCardsVegasHighScore)
                {
                    PlayerData.Instance.ThreeCardsVegasHighScore = GameData.Instance.score;
                    isNewScore = true;
                }

                BestScoreText.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
            }
        }

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            // A stored best time of 0 means none yet, so the first win always sets it; after that
            // only a strictly shorter time replaces it.
            if (PlayerData.Instance.OneCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.OneCardBestTime)
            {
                PlayerData.Instance.OneCardBestTime = GameData.Instance.playTotalTime;
                isBestTime = true;
            }
            BestTimeText.text = GameHelper.CalculateTime(PlayerData.Instance.OneCardBestTime, false);
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestTime == 0 || GameData.Instance.playTotalTime < PlayerData.Instance.ThreeCardBestTime)
            {
                PlayerData.Instance.ThreeCardBestTime = GameData.Instance.playTotalTime;
                isBestTime = true;
            }
            BestTimeText.text = GameHelper.CalculateTime(PlayerData.Instance.ThreeCardBestTime, false);
        }

        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            // Moves follow the same rule: 0 means no record, otherwise only fewer steps count.
            if (PlayerData.Instance.OneCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.OneCardBestStep)
            {
                PlayerData.Instance.OneCardBestStep = GameData.Instance.steps;
                isBestStep = true;
            }
            BestMoveText.text = PlayerData.Instance.OneCardBestStep.ToString();
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            if (PlayerData.Instance.ThreeCardBestStep == 0 || GameData.Instance.steps < PlayerData.Instance.ThreeCardBestStep)
            {
                PlayerData.Instance.ThreeCardBestStep = GameData.Instance.steps;
                isBestStep = true;
            }
            BestMoveText.text = PlayerData.Instance.ThreeCardBestStep.ToString();
        }

        // The win streak of the draw mode grows by one on each Show call.
        if (GameData.Instance.StartGameDrawStatue == 1)
        {
            PlayerData.Instance.OneCardWinStreak++;
        }
        else if (GameData.Instance.StartGameDrawStatue == 3)
        {
            PlayerData.Instance.ThreeCardWinStreak++;
        }

        YourScoreText.text = GameData.Instance.score.ToString();
        YourTimeText.text = GameHelper.CalculateTime(GameData.Instance.playTotalTime, false);
        YourMoveText.text = GameData.Instance.steps.ToString();

        // Builds the record line from whichever flags are set, using the default strings passed in
        // when no translation exists. Score and time give "New Best Score,Best Time", time and
        // moves give "New Best Time and Best Moves", and all three give "New Best Score,Best Time
        // and Best Moves".
        string resText = string.Empty;
        if (isNewScore)
        {
            resText = LanguageService.Instance.GetFromFile("UI", "Win.BestScore", "Best Score");
        }
        if (isBestTime)
        {
            if (!string.IsNullOrEmpty(resText)) resText += ",";
            resText += LanguageService.Instance.GetFromFile("UI", "Win.BestTime", "Best Time");
        }
        if (isBestStep)
        {
            if (!string.IsNullOrEmpty(resText)) resText += LanguageService.Instance.GetFromFile("UI", "Win.And", " and ");
            resText += LanguageService.Instance.GetFromFile("UI", "Win.BestMoves", "Best Moves");
        }
        if (!string.IsNullOrEmpty(resText)) resText = LanguageService.Instance.GetFromFile("UI", "Win.New", "New ") + resText;

        // With no record flags set, the line stays empty.
        NewRecordText.text = resText;

        // The challenge date is a format argument to the localized text. In a .NET custom format,
        // "/" is replaced by the current culture's date separator.
        WinDealText.text = LanguageService.Instance.GetFromFile("UI", "Win.DailyChallenge", string.Empty,
            GameData.Instance.DailyDateTime.ToString("yyyy/MM/dd"));

        // Progress is recorded only when the time manager reports a synced clock; otherwise the
        // day and month records are untouched and showSuccessEffect stays false.
        if (TimeManager.Init.Sync)
        {
            // Days are keyed by the Ticks of the date part. A missing key or 0 means not yet
            // completed, which makes this win the first one for that day.
            if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(GameData.Instance.DailyDateTime.Date.Ticks)
                || PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] == 0)
            {
                showSuccessEffect = true;
            }

            // Value 1 marks a day finished on that same day, and 2 marks one finished on a later
            // day.
            if (TimeManager.Init.Now().Date == GameData.Instance.DailyDateTime.Date)
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 1;
            }
            else
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 2;
                //补充不显示皇冠
                RubyImage.gameObject.SetActive(false);
                LandscapeRubyImage.gameObject.SetActive(false);
            }

            // Each day is counted once per month, since showSuccessEffect is set only on its first
            // completion. The key joins year and month without padding, so March gives the year
            // followed by 3 and November the year followed by 11.
            if (showSuccessEffect)
            {
                string monthKey = string.Format("{0}{1}", GameData.Instance.DailyDateTime.Year, GameData.Instance.DailyDateTime.Month);
                if (PlayerData.Instance.MonthDailyInfoDic.ContainsKey(monthKey))
                {
                    PlayerData.Instance.MonthDailyInfoDic[monthKey]++;
                }
                else
                {
                    PlayerData.Instance.MonthDailyInfoDic[monthKey] = 1;
                }
            }
        }

        // Random.Range with int bounds excludes the upper bound, so the index picked is inside the
        // array whenever it has entries.
        AEAd = MoreGameConfig.MoreGameAds[UnityEngine.Random.Range(0, MoreGameConfig.MoreGameAds.Length)];

        BtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);
        LandscapeBtnMoreGame.image.sprite = Res.SpriteGet("Moregame", AEAd.Icon);

        // Routes the back key to OnBackKeyPressed under this panel's name; Hide rescinds the same
        // name.
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengeWinPanel", OnBackKeyPressed);

        LandscapeNewRecordText.text = NewRecordText.text;
        LandscapeYourScoreText.text = YourScoreText.text;
        LandscapeBestScoreText.text = BestScoreText.text;
        LandscapeBestTimeText.text = BestTimeText.text;
        LandscapeYourTimeText.text = YourTimeText.text;
        LandscapeYourMoveText.text = YourMoveText.text;
        LandscapeBestMoveText.text = BestMoveText.text;
        LandscapeWinDealDescText.text = WinDealText.text;
    }

    /// <summary>
    /// Hides both layouts and both crowns first, then enables only the pair for the current
    /// orientation, so the two layouts are never shown together.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        PanelTransform.parent.gameObject.SetActive(false);
        LandscapePanelTransform.parent.gameObject.SetActive(false);

        CrownImage.gameObject.SetActive(false);
        LandscapeCrownImage.gameObject.SetActive(false);

        if (DeviceChange.orientation <= 2) //Portrait
        {
            PanelTransform.parent.gameObject.SetActive(true);
            CrownImage.gameObject.SetActive(true);
            PariticeSystem.transform.localPosition = Vector3.zero;
            firstShow = true;
        }
        else
        {
            LandscapePanelTransform.parent.gameObject.SetActive(true);
            LandscapeCrownImage.gameObject.SetActive(true);
            PariticeSystem.transform.localPosition = new Vector3(0, -150, 0);
            firstShow = false;
        }

        // The portrait branch sets firstShow, so the bottom banner check runs on every portrait
        // call and never in landscape; the flag is cleared afterwards.
        if (firstShow)
        {
            ADController.Init.LoadLevelCheck(firstShow, AdPosition.Bottom);
        }


        if (firstShow) firstShow = false;
    }

    /// <summary>
    /// WaitForSecondsRealtime keeps the delay running even when Time.timeScale is 0.
    /// </summary>
    public IEnumerator DelayPlayAudio(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        GameRoot.Instance.PlayOneShot("fireboom");
    }

    /// <summary>
    /// The back key acts like the close button, index 0, so the ad check and Hide still run.
    /// </summary>
    private bool OnBackKeyPressed(string args)
    {
        OnClick(0);
        return false;
    }

    /// <summary>
    /// Undoes what Show registered (the orientation handler and the back key). It also clears the
    /// popup flag, moves the banner check to the top position, and destroys the object after 0.1
    /// seconds.
    /// </summary>
    public void Hide()
    {
        PopupManager.Instance.IsPopupPanel = false;
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        BackKeyManager.Init.RescindDelegate("DailyChallengeWinPanel");

        ADController.Init.LoadLevelCheck(false, AdPosition.Top);

        Destroy(gameObject, 0.1f);
    }

    private void PlaySound(string key)
    {
        if (GameRoot.Instance != null)
            GameRoot.Instance.PlayOneShot(key);
    }

    /// <summary>
    /// Index 0 closes, 1 goes to the calendar, 2 starts a new game, and 3 opens the more-game link
    /// and returns at once without the ad check or Hide. Indexes 0 to 2 then try a full-screen ad,
    /// and any other value behaves like 0.
    /// </summary>
    public void OnClick(int index)
    {
        PlaySound("button_click");
        switch (index)
        {
            case 0:
                break;
            case 1:
                // Subscribed before the ad attempt, so a played ad continues through
                // ShowChallengeAfterAd. When no ad plays, ShowChallenge sets OnAdFinishAction to
                // null, which drops this subscription.
                VungleHelper.Instance.OnAdFinishAction += ShowChallengeAfterAd;
                break;
            case 2:
                NewGamePage.Instance.ClearGame(); //clear old interface
                if (GameData.Instance.IsContinue)
                {
                    GameData.Instance.IsContinue = false;
                }
                // Replays the winning deal when WinningDeal is set. Otherwise it reloads score
                // mode and draw mode from the current settings and reinitialises GameData before
                // starting a fresh game.
                if (GameData.Instance.WinningDeal)
                {
                    NewGamePage.Instance.StartWinDealGame(true);
                }
                else
                {
                    GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                    // Draw3 maps to cardMode 3, else 1, matching the two StartGameDrawStatue
                    // values that Show handles.
                    GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                    GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
                    GameData.Instance.ChangeDrawMode = false;
                    GameData.Instance.Intial();

                    NewGamePage.Instance.StartGame(true);
                }
                break;
            case 3:
                Application.OpenURL(AEAd.LinkAndroid); 
                return;
        }

        bool isPlayVungleAd = false;
        // An ad is attempted only when ads are not removed, the player has played more than
        // NewPlayerNoAdGameTime games, and VunglePlayCount is below Config.VunglePlayCount. The
        // count grows only when PlayAd reports that an ad played.
        if (!PlayerData.Instance.RemvoeAd)
        {
            if (PlayerData.Instance.GetGameTimes() > CommonSetting.Instance.NewPlayerNoAdGameTime)
            {
                Debug.Log("Try show VungleAd: " + GameData.Instance.VunglePlayCount + "," + VungleHelper.Instance.AdPlayable() + ","
                    + Vungle.isAdvertAvailable());
                if (GameData.Instance.VunglePlayCount < Config.VunglePlayCount)
                {
                    isPlayVungleAd = VungleHelper.Instance.PlayAd(string.Empty);
                }

                if (isPlayVungleAd)
                {
                    GameData.Instance.VunglePlayCount++;
                }
            }
        }

        // When an ad played for index 1, this panel stays open and the finish callback goes on
        // from here.
        if (isPlayVungleAd && index == 1)
            return;

        // Without an ad, index 1 goes straight to the calendar, and every other index that reaches
        // here closes the panel.
        if (index == 1)
        {
            ShowChallenge();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Leaves the win screen for the DailyChallengePanel calendar. With a synced clock and a first
    /// completion, the mask fades to black and the active layout slides 1500 units down while a
    /// copy of its crown is handed to the calendar through ShowByWinPanel. Otherwise the panel
    /// hides and the calendar opens normally, or without sync the DailyNetFail alert appears.
    /// </summary>
    public void ShowChallenge()
    {
        VungleHelper.Instance.OnAdFinishAction = null;

        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.SetNewGameEffect(true);
        // Starts a sync when the clock is not yet synced; the check below then decides the path.
        if (!TimeManager.Init.Sync)
        {
            TimeManager.Init.StartTimeSync();
        }
        if (TimeManager.Init.Sync)
        {
            // Set New UI page
            if (showSuccessEffect)
            {
                MaskImage.DOColor(new Color(0, 0, 0, 255 / 255f), 0.2f);
                
                Transform panel = (PanelTransform.parent.gameObject.activeSelf ? PanelTransform : LandscapePanelTransform);
                // SetUpdate(true) runs the slide on unscaled time, so it also plays while
                // Time.timeScale is 0.
                panel.DOLocalMoveY(-1500f, 0.3f)
                    .SetUpdate(true);
            }
            else
            {
                Hide();
            }
            // The calendar prefab is loaded from Resources only when no DailyChallengePanel
            // instance exists.
            if (DailyChallengePanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
            }
            if (showSuccessEffect)
            {
                // The crown comes from whichever layout is active. The panel was not hidden on
                // this path, so the active check still reflects the screen.
                Image crown = (PanelTransform.parent.gameObject.activeSelf ? CrownImage : LandscapeCrownImage );
                Image img = UnityEngine.Object.Instantiate(crown);
                img.transform.SetParent(DailyChallengePanel.Instance.gameObject.transform);
                img.name = "CrownImage";
                // After reparenting, the clone takes the original's world position and local
                // scale, so it appears exactly where the win-screen crown was.
                img.transform.position = crown.transform.position;
                img.transform.localScale = crown.transform.localScale;
                DailyChallengePanel.Instance.ShowByWinPanel(GameData.Instance.DailyDateTime);
            }
            else
            {
                DailyChallengePanel.Instance.Show(GameData.Instance.DailyDateTime);
            }

        }
        else
        {
            AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
            Hide();
        }
    }

    public void ShowChallengeAfterAd()
    {
        // Runs as a coroutine because the handling waits over several frames.
        StartCoroutine(CheckShowChallengeAfterAd());

    }

    /// <summary>
    /// Same flow as ShowChallenge, but it first waits 0.2 seconds and retries the time sync.
    /// WaitForSeconds uses scaled time, unlike the delay in DelayPlayAudio.
    /// </summary>
    public IEnumerator CheckShowChallengeAfterAd()
    {
        yield return new WaitForSeconds(0.2f);
        VungleHelper.Instance.OnAdFinishAction = null;

        NewGamePage.Instance.ClearGame();
        NewGamePage.Instance.SetNewGameEffect(true);

        // Allows up to three sync attempts, each followed by a 0.35 second wait. With no success,
        // counts 0, 1 and 2 each start a sync, then the loop sees 3 and stops, about 1.05 seconds
        // after the first attempt.
        int syncTryCount = 0;

        while (!TimeManager.Init.Sync)
        {
            if (syncTryCount >= 3)
                break;

            TimeManager.Init.StartTimeSync();
            syncTryCount++;
            yield return new WaitForSeconds(0.35f);
        }

        // From here the steps match ShowChallenge: the success effect with the crown hand-off, the
        // plain calendar, or the DailyNetFail alert.
        if (TimeManager.Init.Sync)
        {
            // Set New UI page
            if (showSuccessEffect)
            {
                MaskImage.DOColor(new Color(0, 0, 0, 255 / 255f), 0.2f);

                Transform panel = (PanelTransform.parent.gameObject.activeSelf ? PanelTransform : LandscapePanelTransform);
                panel.DOLocalMoveY(-1500f, 0.3f)
                    .SetUpdate(true);
            }
            else
            {
                Hide();
            }
            if (DailyChallengePanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
            }
            if (showSuccessEffect)
            {
                Image crown = (PanelTransform.parent.gameObject.activeSelf ? CrownImage : LandscapeCrownImage);
                Image img = UnityEngine.Object.Instantiate(crown);
                img.transform.SetParent(DailyChallengePanel.Instance.gameObject.transform);
                img.name = "CrownImage";
                img.transform.position = crown.transform.position;
                img.transform.localScale = crown.transform.localScale;
                DailyChallengePanel.Instance.ShowByWinPanel(GameData.Instance.DailyDateTime);
            }
            else
            {
                DailyChallengePanel.Instance.Show(GameData.Instance.DailyDateTime);
            }

        }
        else
        {
            AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
            Hide();
        }
    }

}
