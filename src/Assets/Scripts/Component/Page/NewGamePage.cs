/*
 * Holds the shared state of a card-game page as a singleton MonoBehaviour: seven column piles,
 * four collection piles, the draw and open lists, the current selection, undo steps and the
 * references used to lay out the screen. GamePageStart must run after Awake. It captures the
 * starting positions from the column backgrounds and attaches ScaleEff components. It then
 * registers the per-pile lists into DealCardsTotalList and CollectionCardsTotalList and resets the
 * selection and the input masks. On the very first game it also loads a stored deal and schedules
 * StartGame. Orientation changes flow through DeviceChangeOnOnOrientationChange, which rewrites
 * the portrait or landscape layout before the shared refresh methods run.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Data;
using System;
namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        /// <summary>
        /// Set to true by Show and SetActive; nothing in this part sets it back to false.
        /// </summary>
        public static bool IsGamePageShow = false;

        /// <summary>
        /// Assigned in Awake; a later instance destroys only its own component, so the first page
        /// stays the one other code reaches.
        /// </summary>
        public static NewGamePage Instance;

        /// <summary>
        /// These three are computed once in Awake from GameHelper and are not refreshed on
        /// rotation.
        /// </summary>
        public float ScreenRatio;
        public bool IsLongScreen;
        public bool IsWideScreen;

        public Transform UIParent;

        public Transform WashCardsStorageTransform;
        public Transform SelectListStorageTransform;
        public Transform DealCardsStorageTransform;
        public Transform OpenListStorageTransform;
        public Transform CheckStorageTransform;

        public Transform AnimationTransform;
        public Transform OpenListAreaTransform;
        public Transform[] DealAreaStorageTransforms;
        public Transform[] CollectAreaStorageTransforms;


        public Image GameBg;
        public DoubleClickButton bgDoubleClickButton;


        public RectTransform ScoreDescTransform;
        public RectTransform ClockDescTransform;
        public RectTransform StepDescTransform;

        public Text stepCountsNumber;
        public Text scoreValueNumber;
        int score = 0;
        public Text clockValueNumber;
        float clockTime = 0f;
        public Text HintDescText;
        public Text WinText;

        public Button[] dealcardbgground;
        /// <summary>
        /// Filled in GamePageStart with one effect per background button, in the same index order
        /// as dealcardbgground and cardCollectionbgground.
        /// </summary>
        ScaleEff[] dealcardbggroundScaleEffs;
        ScaleEff[] cardCollectionbggroundScaleEff;
        public Button[] cardCollectionbgground;
        /// <summary>
        /// The four end positions are snapshots taken by RefreshCollectPosition; they do not follow
        /// later moves of the collection backgrounds unless that method runs again.
        /// </summary>
        [HideInInspector]
        public Vector2 firstEndPos;
        [HideInInspector]
        public Vector2 secondEndPos;
        [HideInInspector]
        public Vector2 thirdEndPos;
        [HideInInspector]
        public Vector2 fourthEndPos;
        public ParticleSystem[] CollectEffs;


        public Camera MainCamera;
        public CanvasGroup canvasGroup;
        [HideInInspector]
        public Vector3 dealCardsPosition = new Vector3(-201, 126);
        [HideInInspector]
        public Vector3 initCardPos;
        [HideInInspector]
        public Vector3 openCardPos;
        List<PokerCard> initialCardsList = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> washedCardsList = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> OpenCardsList = new List<PokerCard>();
        public Button btnResetBackCards;
        public Image resetBackCardsEffect;
        ScaleEff btnResetBackCardsScaleEff;

        public GameObject unenableSpritebg;
        public Button btnPopStep;
        Text btnPopStepText;

        public ScaleEff btnNewGameEffect;
        public Transform btnAutoComplete;
        public ScreenLockIcon btnScreenLockIcon;
        public RectTransform btnWinDealReplay;
        public RectTransform btnStyleSetting;

        /// <summary>
        /// The seven column piles; their order of addition in GamePageStart makes them indexes 0 to
        /// 6 of DealCardsTotalList.
        /// </summary>
        List<PokerCard> dealCardsList_1 = new List<PokerCard>();
        List<PokerCard> dealCardsList_2 = new List<PokerCard>();
        List<PokerCard> dealCardsList_3 = new List<PokerCard>();
        List<PokerCard> dealCardsList_4 = new List<PokerCard>();
        List<PokerCard> dealCardsList_5 = new List<PokerCard>();
        List<PokerCard> dealCardsList_6 = new List<PokerCard>();
        List<PokerCard> dealCardsList_7 = new List<PokerCard>();
        /// <summary>
        /// Empty until GamePageStart adds the seven column lists.
        /// </summary>
        public List<List<PokerCard>> DealCardsTotalList = new List<List<PokerCard>>();

        [HideInInspector]
        public List<PokerCard> CollectionCardsList_1 = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_2 = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_3 = new List<PokerCard>();
        [HideInInspector]
        public List<PokerCard> CollectionCardsList_4 = new List<PokerCard>();
        /// <summary>
        /// Holds the four collection lists at indexes 0 to 3 once GamePageStart has run.
        /// </summary>
        [HideInInspector]
        public List<List<PokerCard>> CollectionCardsTotalList = new List<List<PokerCard>>();

        [HideInInspector]
        public List<PokerCard> SelectedCardsList = new List<PokerCard>();
        /// <summary>
        /// GamePageStart resets this to -2 and SelectedCardIndex to -1.
        /// </summary>
        [HideInInspector]
        public int SelectedCardColumn;
        [HideInInspector]
        public int SelectedCardIndex;
        [HideInInspector]
        public Transform SelectedCardTransform;
        List<bool> DealCardsMoveInAllowState;
        public UnityEngine.UI.NoRenderRaycast maskForSelect;
        public UnityEngine.UI.NoRenderRaycast maskForDealCard;
        public UnityEngine.UI.NoRenderRaycast maskForCheck;
        public UnityEngine.UI.NoRenderRaycast maskForWin;
        public Image maskForMainCanvas;
        public Button maskForMainCanvasBtn;
        float dealCardTime = 1.9f;

        List<PokerCard> checkedCardsList = new List<PokerCard>();
        bool tagForCheckCollection = false;
        [HideInInspector]
        public List<StepAction> StepActions = new List<StepAction>();

        float checkCollectionDelay = 0.1f;

        /// <summary>
        /// Recomputed in GamePageStart as the first column's y plus 35; a column at y 360 gives
        /// 395.
        /// </summary>
        float checkCollectAreaY = 130f;
        bool showAutoTip = false;
        [HideInInspector]
        public float dealcardAreaIntervalX = 100f;
        [HideInInspector]
        public float opencardAreaIntervalX = 30f;
        [HideInInspector]
        public float dealcardAreaBackIntervalY = 10f;
        [HideInInspector]
        public float dealcardAreaIntervalY = 40f;


        int scoresoundIndex = 1;

        [HideInInspector]
        public bool WinningDeal = false;
        int startwintext = 5;

        float popStepTime = 0.2f;
        Transform btnHint;
        Transform btnStartGame;
        Transform btnSetting;
        Transform btnMoreGame;
        Transform btnDaily;

        public Transform btnSettingTrans;
        public GameObject SettingRedPoint;

        int currentHint = -1;
        float hintDelay = 2f;
        /// <summary>
        /// Only read in the landscape layout, where it decides whether the top info mask is shown.
        /// </summary>
        private bool BottomBarShow = true;
        private CanvasScaler UICanvasScaler;
        public CanvasScaler NoticeCanvasScaler;
        public RectTransform TopUI;
        public RectTransform MiddleUI;
        public RectTransform BottomUI;
        public GameObject TopUIGameInfoBgMask;

        private bool startWinDeal;
        private bool GameOver = false;

        private void Awake()
        {
            // Keeps the first page as Instance; the screen checks below still run for a duplicate
            // before its component is removed.
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(this);
            }
            ScreenRatio = GameHelper.GetScreenRatio();
            IsLongScreen = GameHelper.CheckLongScreen();
            IsWideScreen = GameHelper.CheckWideScreen();
        }
        public bool IsAutoCompleting = false;
        private bool haveCanMoveCards = false;  //自动完成

        List<HintObj> HintObjList;
        bool showHint = false;

        List<PokerCardsForRestart> PokerCardsForRestartForCheckAuto;

        /// <summary>
        /// One-time setup of the page; it expects at least seven column buttons and four collection
        /// buttons, since both are indexed directly.
        /// </summary>
        public void GamePageStart()
        {
            bgDoubleClickButton.OnBgDoubleClick += OnBgDoubleClick;
            // Positions here are read before any orientation layout is applied, so they reflect
            // the scene's starting placement.
            dealCardsPosition = dealcardbgground[0].transform.localPosition;
            RefreshCollectPosition();
            checkCollectAreaY = dealcardbgground[0].transform.localPosition.y + 35;
            dealcardAreaIntervalX = Mathf.Abs(dealcardbgground[0].transform.localPosition.x - dealcardbgground[1].transform.localPosition.x);
            // The counters start at zero on screen, except score mode 3, which shows -52 from the
            // start.
            stepCountsNumber.text = "0";
            if (GameData.Instance.scoreMode == 3)
            {
                scoreValueNumber.text = "-52";
            }
            else
            {
                scoreValueNumber.text = "0";
            }
            clockValueNumber.text = "00:00:00";
            // The effect is added disabled so it only animates when other code turns it on.
            btnResetBackCardsScaleEff = btnResetBackCards.gameObject.AddComponent<ScaleEff>();
            btnResetBackCardsScaleEff.enabled = false;
            unenableSpritebg.SetActive(false);
            // These paths must match the hierarchy, because the orientation layout moves these
            // transforms directly.
            btnHint = UIParent.Find("Bottom/MoveItem/btnHint");
            btnStartGame = UIParent.Find("Bottom/MoveItem/btnStartGame");
            btnSetting = UIParent.Find("Bottom/MoveItem/btnSetting");
            btnDaily = UIParent.Find("Bottom/MoveItem/btnDailyChallenge");
            // Each column background gets a disabled ScaleEff built with the same parameters; the
            // array below keeps them in column order.
            var SelectEffScal1 = dealcardbgground[0].gameObject.AddComponent<ScaleEff>();
            SelectEffScal1.enabled = false;
            SelectEffScal1.Init(0.8f, 0.7f, 0.2f, false);
            var SelectEffScal2 = dealcardbgground[1].gameObject.AddComponent<ScaleEff>();
            SelectEffScal2.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal2.enabled = false;
            var SelectEffScal3 = dealcardbgground[2].gameObject.AddComponent<ScaleEff>();
            SelectEffScal3.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal3.enabled = false;
            var SelectEffScal4 = dealcardbgground[3].gameObject.AddComponent<ScaleEff>();
            SelectEffScal4.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal4.enabled = false;
            var SelectEffScal5 = dealcardbgground[4].gameObject.AddComponent<ScaleEff>();
            SelectEffScal5.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal5.enabled = false;
            var SelectEffScal6 = dealcardbgground[5].gameObject.AddComponent<ScaleEff>();
            SelectEffScal6.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal6.enabled = false;
            var SelectEffScal7 = dealcardbgground[6].gameObject.AddComponent<ScaleEff>();
            SelectEffScal7.Init(0.8f, 0.7f, 0.2f, false);
            SelectEffScal7.enabled = false;
            dealcardbggroundScaleEffs = new ScaleEff[] { SelectEffScal1, SelectEffScal2, SelectEffScal3, SelectEffScal4, SelectEffScal5, SelectEffScal6, SelectEffScal7 };

            // The collection effects use 0.15 as the third argument instead of 0.2 and are left
            // enabled.
            var CollectEffScale1 = cardCollectionbgground[0].gameObject.AddComponent<ScaleEff>();
            CollectEffScale1.Init(0.8f, 0.7f, 0.15f, false);

            var CollectEffScale2 = cardCollectionbgground[1].gameObject.AddComponent<ScaleEff>();
            CollectEffScale2.Init(0.8f, 0.7f, 0.15f, false);

            var CollectEffScale3 = cardCollectionbgground[2].gameObject.AddComponent<ScaleEff>();
            CollectEffScale3.Init(0.8f, 0.7f, 0.15f, false);

            var CollectEffScale4 = cardCollectionbgground[3].gameObject.AddComponent<ScaleEff>();
            CollectEffScale4.Init(0.8f, 0.7f, 0.15f, false);
            cardCollectionbggroundScaleEff = new ScaleEff[] { CollectEffScale1, CollectEffScale2, CollectEffScale3, CollectEffScale4 };
            // The order of these calls defines the column and collection indexes used throughout
            // the class.
            DealCardsTotalList.Add(dealCardsList_1);
            DealCardsTotalList.Add(dealCardsList_2);
            DealCardsTotalList.Add(dealCardsList_3);
            DealCardsTotalList.Add(dealCardsList_4);
            DealCardsTotalList.Add(dealCardsList_5);
            DealCardsTotalList.Add(dealCardsList_6);
            DealCardsTotalList.Add(dealCardsList_7);
            CollectionCardsTotalList.Add(CollectionCardsList_1);
            CollectionCardsTotalList.Add(CollectionCardsList_2);
            CollectionCardsTotalList.Add(CollectionCardsList_3);
            CollectionCardsTotalList.Add(CollectionCardsList_4);
            SelectedCardColumn = -2;
            SelectedCardIndex = -1;
            // All input masks start off so nothing blocks touches until a deal or selection turns
            // one on.
            maskForDealCard.enabled = false;
            maskForSelect.enabled = false;
            maskForCheck.enabled = false;
            maskForWin.enabled = false;
            maskForMainCanvas.enabled = false;
            // Undo history starts empty, which is why the undo button below is disabled.
            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }
            SetNewGameEffect(true);
            btnPopStep.interactable = false;
            // The label is a separate Text, so its colour is set by hand to match the button's
            // disabled colour.
            btnPopStepText = btnPopStep.transform.GetChild(0).GetComponent<Text>();
            btnPopStepText.color = btnPopStep.colors.disabledColor;
            CheckUpdateBgAndCardback();
            RefreshBackground();
            // Starts the game at once if GameData marks it as a continued game.
            Show(true);
            // Routes the back key for this page through BackKeyPressed.
            BackKeyManager.Init.ReceiveDelegateArgsFunc("NewGamePage", BackKeyPressed, false, 1f);

            float delayShowDeviceChange = 0.1f;
            float delayNewPlayerGuide = 0.1f;
            // First launch only: queue the guide popup, mark the flag so it never repeats, and
            // start a stored deal instead of a random one.
            if (PlayerData.Instance.NotFirstGame == false)
            {
                PopupManager.Instance.AddPopupAction(PopupPanel.NewPlayerGuide);
                delayNewPlayerGuide = 1.2f;
                PlayerData.Instance.NotFirstGame = true;
                string dealText = string.Empty;
                TextAsset asset = Resources.Load<TextAsset>("Data/1/74");
                if (asset != null)
                {
                    dealText = asset.text;
                }
                // The deal text holds entries separated by '_'; a missing asset leaves an empty
                // string, which splits into one empty entry that is still parsed.
                string[] entries = dealText.Split('_');
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                for (int i = 0; i < entries.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(entries[i]));
                }
                GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
                GameData.Instance.cardMode = 1;
                GameData.Instance.Intial();
                GameData.Instance.IsRestart = false;
                WinningDeal = true;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                // Formatted to ten digits, so 75 becomes "0000000075".
                GameData.Instance.WinningDealNumber = 75.ToString("D10");
                // The game starts two seconds later, while the state is already set to Start right
                // away.
                StartCoroutine(DelayStartGame(2f));
                GameData.Instance.state = GameState.Start;
            }
            DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
            print(Screen.orientation + "," + DeviceChange.orientation);
            // The orientation setup waits 1.2 s when the guide popup was queued, otherwise 0.1 s.
            StartCoroutine(DeviceChangeDelayToCheck(delayNewPlayerGuide));

            // Runs when the launch count is divisible by 5, including 0, and only if there are
            // games to recommend.
            if (PlayerData.Instance.LaunchCountForSpider % 5 == 0 && MoreGameConfig.RecommendGames.Length > 0)
            {
                PopupManager.Instance.AddPopupAction(PopupPanel.LocalNativeFullAd);
            }

            TryGetServerConfig();
        }

        /// <summary>
        /// Applies screen settings after the delay and lays out the page once. When the orientation
        /// setting is 0, rotation checking starts immediately. In every case it is on after a
        /// further 0.2 s, when auto-rotation is initialised.
        /// </summary>
        public IEnumerator DeviceChangeDelayToCheck(float delaytime)
        {
            yield return new WaitForSeconds(delaytime);
            DeviceChange.InitScreenSetting();
            if (CommonSetting.Instance.ScreenOrientation == 0)
           {
              DeviceChange.startCheck = true;
            }
            DeviceChange.ScreenAutoRotateSetting(true, false);        
            DeviceChangeOnOnOrientationChange();
            yield return new WaitForSeconds(0.2f);
            DeviceChange.startCheck = true;
            DeviceChange.InitAutoRotate();
        }

        /// <summary>
        /// Rebuilds the layout for the current orientation: values up to 2 take the portrait layout
        /// with a 720x1280 reference, and anything else takes the landscape layout with 1280x720.
        /// Left-hand mirroring and the shared refresh methods then run after the base positions are
        /// set.
        /// </summary>
        public void DeviceChangeOnOnOrientationChange()
        {
            // Looked up lazily because this can run before any other code has needed the scaler.
            if (UICanvasScaler == null)
            {
                UICanvasScaler = UIParent.GetComponent<CanvasScaler>();
            }
            //线上屏幕变化取消长按动画状态
            CancelSelectCardList(true);
            if (DeviceChange.orientation <= 2)
            {
                UICanvasScaler.referenceResolution = new Vector2(720, 1280);
                NoticeCanvasScaler.referenceResolution = new Vector2(720, 1280);
                TopUI.anchorMin = new Vector2(0, 1);
                TopUI.anchorMax = new Vector2(1, 1);

                // Only the MiddleUI and BottomUI values from this branch last, since TopUI is
                // overwritten just below; on a short screen BottomUI keeps its previous position.
                if (GameHelper.CheckLongScreen())
                {
                    TopUI.anchoredPosition = new Vector2(0, -140);
                    MiddleUI.anchoredPosition = new Vector2(0, -730);
                    BottomUI.anchoredPosition = new Vector2(0, 50);
                }
                else
                {
                    TopUI.anchoredPosition = new Vector3(0, -110, 0);
                    MiddleUI.anchoredPosition = new Vector2(0, -695);
                }
                TopUI.anchoredPosition = new Vector3(0, -60, 0);
                TopUIGameInfoBgMask.gameObject.SetActive(true);

                // Columns keep their x and share one row height.
                for (int i = 0; i < dealcardbgground.Length; i++)
                {
                    dealcardbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 360);

                }



                // Each collection pile takes the x of the column with the same index, so the four
                // piles line up over the first four columns.
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    cardCollectionbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 523);

                }
                btnResetBackCards.transform.localPosition = new Vector3(306, 523);
                unenableSpritebg.transform.localPosition = new Vector3(306, 523);
                OpenListAreaTransform.transform.localPosition = new Vector3(150, 523);

                //Bottom
                btnSetting.localPosition = new Vector3(-280, btnSetting.localPosition.y);
                // The five bottom buttons sit 140 apart, centred from -280 to 280.
                btnDaily.localPosition = new Vector3(-140, btnDaily.localPosition.y);
                btnStartGame.localPosition = new Vector3(0, btnStartGame.localPosition.y);
                btnHint.localPosition = new Vector3(140, btnHint.localPosition.y);
                btnPopStep.transform.localPosition = new Vector3(280, btnPopStep.transform.localPosition.y);

                // These buttons reuse the outer and centre slots of the bottom row.
                btnScreenLockIcon.rect.anchoredPosition = new Vector3(-280, btnScreenLockIcon.rect.anchoredPosition.y);
                btnAutoComplete.transform.localPosition = new Vector3(0, btnAutoComplete.transform.localPosition.y);
                btnWinDealReplay.transform.localPosition = new Vector3(280, btnWinDealReplay.transform.localPosition.y);
                btnStyleSetting.transform.localPosition = new Vector3(-280, btnStyleSetting.transform.localPosition.y);

            }
            else
            {
                UICanvasScaler.referenceResolution = new Vector2(1280, 720);
                NoticeCanvasScaler.referenceResolution = new Vector2(1280, 720);
                TopUI.anchorMin = new Vector2(0, 0);
                TopUI.anchorMax = new Vector2(1, 0);
                TopUI.anchoredPosition = new Vector3(0, 13, 0);
                MiddleUI.anchoredPosition = new Vector2(0, -640);
                BottomUI.anchoredPosition = new Vector2(0, 0);
                // In landscape the top info mask is shown only when the bottom bar is hidden.
                if (BottomBarShow)
                {
                    TopUIGameInfoBgMask.gameObject.SetActive(false);
                }
                else
                {
                    TopUIGameInfoBgMask.gameObject.SetActive(true);
                }

                for (int i = 0; i < dealcardbgground.Length; i++)
                {
                    dealcardbgground[i].transform.localPosition = new Vector3(dealcardbgground[i].transform.localPosition.x, 515);

                }
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    // Collection piles stack down the left edge 150 apart: indexes 0 to 3 sit at y
                    // 560, 410, 260 and 110.
                    cardCollectionbgground[i].transform.localPosition = new Vector3(-535, 560 - i * 150);

                }
                btnResetBackCards.transform.localPosition = new Vector3(510, 314);
                unenableSpritebg.transform.localPosition = new Vector3(510, 314);
                OpenListAreaTransform.transform.localPosition = new Vector3(506, 515);
                //Bottom
                btnSetting.localPosition = new Vector3(-550, btnSetting.localPosition.y);
                btnDaily.localPosition = new Vector3(-413, btnDaily.localPosition.y);
                btnStartGame.localPosition = new Vector3(370, btnStartGame.localPosition.y);
                btnHint.localPosition = new Vector3(465, btnHint.localPosition.y);
                btnPopStep.transform.localPosition = new Vector3(560, btnPopStep.transform.localPosition.y);

                btnScreenLockIcon.rect.anchoredPosition = new Vector3(-420, btnScreenLockIcon.rect.anchoredPosition.y);
                btnAutoComplete.transform.localPosition = new Vector3(510, btnAutoComplete.transform.localPosition.y);
                btnWinDealReplay.transform.localPosition = new Vector3(420, btnWinDealReplay.transform.localPosition.y);
                btnStyleSetting.transform.localPosition = new Vector3(-420, btnStyleSetting.transform.localPosition.y);
            }
            // Stores the orientation that was just laid out in the player data.
            PlayerData.Instance.GameOrientation = DeviceChange.orientation;

            // Left-hand mirroring runs before the shared refresh so the refresh sees the mirrored
            // positions.
            if (CommonSetting.Instance.LeftHand)
            {
                RefreshLeftHandButRefreshOtherPos();
            }

            RefreshPositionAfterLhOrDeviceChange();
            RefreshBackground();

            // Android系统问题需要延时1秒钟获取真实屏幕状态
            StartCoroutine(DelayCheckScreenOrientation());

            RefreshSettingRedPoint();
        }

        /// <summary>
        /// Only logs the orientation one second later; it does not change the layout.
        /// </summary>
        public IEnumerator DelayCheckScreenOrientation()
        {
            yield return new WaitForSeconds(1.0f);
            Debug.Log("Delay check screen: " + Screen.orientation);
        }

        /// <summary>
        /// Snapshots the collection, draw pile and open area positions; GamePageStart calls it
        /// before any orientation layout has been applied.
        /// </summary>
        void RefreshCollectPosition()
        {
            firstEndPos = cardCollectionbgground[0].transform.localPosition;
            secondEndPos = cardCollectionbgground[1].transform.localPosition;
            thirdEndPos = cardCollectionbgground[2].transform.localPosition;
            fourthEndPos = cardCollectionbgground[3].transform.localPosition;
            initCardPos = btnResetBackCards.transform.localPosition;
            openCardPos = OpenListAreaTransform.localPosition;
        }

        /// <summary>
        /// Forwards the back key to OnBackKeyRelease and always reports false to BackKeyManager.
        /// </summary>
        private bool BackKeyPressed(string args)
        {
            OnBackKeyRelease();
            return false;
        }

        public void SetActive()
        {
            this.gameObject.SetActive(true);
            IsGamePageShow = true;
        }

        /// <summary>
        /// Clears the game-over flag and hint text; a new game is not started here, only a
        /// continued one.
        /// </summary>
        public void Show(bool display)
        {
            GameOver = false;
            HintDescText.text = string.Empty;
            IsGamePageShow = true;
            if (GameData.Instance.IsContinue)
            {
                StartGame(true);
            }
        }

        /// <summary>
        /// Starts a new, non-continued game after the given delay in seconds.
        /// </summary>
        public IEnumerator DelayStartGame(float time)
        {
            yield return new WaitForSeconds(time);
            StartGame(false);
        }

        public GameObject SettingNoticePoint;

        [HideInInspector]
        public bool IsShowReplay = false;

        public GameObject ReplayTopInfo;
        public GameObject NormalTopInfo;
        public Text ShowTitle;
        public RectTransform BottomMoveItem;
        bool IsPlayAd;
        public GameObject FireworkParitice;

        public Action MainCanvasMaskAction;
    }
}
