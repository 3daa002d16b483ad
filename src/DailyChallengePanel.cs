/*
 * Shows a month calendar of daily challenges, marks each day's stored result, selects a day and
 * starts that day's game. Results live in PlayerData: DayDailyInfoDic maps a date's Ticks to 0
 * (not won), 1 (won on that date) or 2 (won on a later date), and MonthDailyInfoDic maps an
 * unpadded year-and-month key to the number of won days. Every Show path builds the calendar with
 * InitCalendar, draws the progress bar, registers the back key and subscribes to orientation
 * changes; Hide undoes those steps. After a win, ShowWithWinPanel records the result, animates a
 * crown into the day cell and the progress bar, and then DoAfterCrownEffect updates tasks,
 * trophies and popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;
using UnityUtilities;

public class DailyChallengePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; InitCalendar reads ReferDateTime through this handle instead of through this.
    /// </summary>
    public static DailyChallengePanel Instance;
    public RectTransform Panel;
    public RectTransform TopTransform;
    public RectTransform MiddleTransform;
    public RectTransform Bottom1Transform;
    public RectTransform Bottom2Transform;
    public Text Title;
    public Text MonthTitle;
    public Text DateText;
    public Text PlayText;
    public Text LandscapeDateText;
    public Text LandscapePlayText;

    public Button BtnLeft;
    public Button BtnRight;
    /// <summary>
    /// Index i is the cell for day i + 1 of the shown month; RefreshDayInfo indexes day - 1, so
    /// there must be a cell for every day that can be chosen.
    /// </summary>
    public List<DailyChallengeItem> DailyChallengeItemList;
    public bool IsThisPanelShow { get; private set; }

    /// <summary>
    /// Authored position of the first cell. Zero means it has not been captured yet. It has to be
    /// read before InitCalendar moves that cell, because every later layout is offset from it.
    /// </summary>
    private Vector3 _firstPos = Vector3.zero;

    public Transform ProcessCrownTran;
    public Transform ProcessCrownHTran;

    public Sprite[] LeftArrowSprites;
    public Sprite[] RightArrowSprites;

    public RectTransform ProcessRect;
    public RectTransform ProcessRectH;
    public Text CrownCount;
    public Text GoldCupCount;
    public Image ProcessFillImg;
    public Text CrownCountH;
    public Text GoldCupCountH;
    public Image ProcessFillImgH;

    public Image BtnGlowV;
    public Image BtnGlowH;

    /// <summary>
    /// The month being displayed; only its year and month feed the keys and day dates.
    /// </summary>
    public DateTime ReferDateTime;
    /// <summary>
    /// Ticks of a date whose cell is drawn as not won, whatever is stored, and left out of the
    /// month recount; 0 means no such date.
    /// </summary>
    public long ExceptTime;
    private DateTime _chooseTime;
    /// <summary>
    /// Days in the shown month: the number of active cells and the divisor of the progress bar.
    /// </summary>
    private int _monthTotalDay;

    private Canvas thisCanvas;
    private CanvasScaler UICanvasScaler;

    public CanvasGroup canvasGroup;
    
    private void Awake()
    {
        Instance = this;

        // Needs NewGamePage.Instance to exist whenever this object carries a Canvas.
        thisCanvas = transform.GetComponent<Canvas>();
        if (thisCanvas != null)
        {
            transform.GetComponent<Canvas>().worldCamera = NewGamePage.Instance.MainCamera;
        }
    }

    public void Show()
    {
        IsThisPanelShow = true;
        // Opens on today's month, using TimeManager's date.
        _chooseTime = TimeManager.Init.Now().Date;
        Show(_chooseTime);
    }

    private void DeviceChangeEvent()
    {
        Title.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Title");
        // Applies the current layout straight away, so the panel is correct before any orientation
        // change fires.
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }

        // Both bottom bars are turned off first, so exactly one of them is on once the branch
        // below has run.
        Bottom1Transform.gameObject.SetActive(false);
        Bottom2Transform.gameObject.SetActive(false);

        // Orientation values up to 2 get the portrait layout; all others get the landscape one.
        if (DeviceChange.orientation <= 2)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            MiddleTransform.localPosition = Vector3.zero;
            Bottom1Transform.gameObject.SetActive(true);

            ProcessRect.gameObject.SetActive(true);
            ProcessRectH.gameObject.SetActive(false);

            ADController.Init.LoadLevelCheck(true);

            TopTransform.anchoredPosition = new Vector2(0, -45);

            // Long screens lower the top block to -85 and raise the middle block to 40.
            if (GameHelper.CheckLongScreen())
            {
                TopTransform.anchoredPosition = new Vector2(0, -85);
                MiddleTransform.anchoredPosition = new Vector2(0, 40);
            }
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            TopTransform.anchoredPosition = new Vector2(0, -45);
            // In landscape the calendar is shifted left and down so it sits beside the second
            // bottom bar.
            MiddleTransform.localPosition = new Vector3(-275, -270);
            Bottom2Transform.gameObject.SetActive(true);

            ProcessRect.gameObject.SetActive(false);
            ProcessRectH.gameObject.SetActive(true);
            UnityUtilities.AdManager.Instance.HideBanner();
        }
    }

    /// <summary>
    /// Hides the main canvas, then builds the calendar with no date forced to "not won", then draws
    /// the bar, activates the panel and hooks the back key and orientation.
    /// </summary>
    public void Show(DateTime showTime)
    {
        IsThisPanelShow = true;
        if (NewGamePage.Instance != null)
        {
            NewGamePage.Instance.RenderMainCanvas(false);
        }

        // Captured here because InitCalendar, called next, moves the first cell.
        if (_firstPos == Vector3.zero)
        {
            _firstPos = DailyChallengeItemList[0].transform.localPosition;
        }
        ExceptTime = 0;
        InitCalendar(showTime);
        RefreshProcessBar();
        gameObject.SetActive(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengePanel", OnBackKeyPressed);
        DeviceChangeEvent();
    }

    /// <summary>
    /// Draws the given day as not won and starts the crown animation at once. It neither records
    /// the win nor sets IsThisPanelShow.
    /// </summary>
    [Obsolete]
    public void ShowByWinPanel(DateTime showTime)
    {
        ExceptTime = showTime.Date.Ticks;

        DeviceChangeEvent();

        if (_firstPos == Vector3.zero)
        {
            _firstPos = DailyChallengeItemList[0].transform.localPosition;
        }
        InitCalendar(showTime);
        RefreshProcessBar();
        gameObject.SetActive(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengePanel", OnBackKeyPressed);
        StartCrownEffect(showTime.Day);
    }

    /// <summary>
    /// ExceptTime makes InitCalendar leave the won day out of the month recount, so
    /// UpdateChallengeDate's increment restores it. Example: four earlier wins and today's win
    /// gives a recount of 4, then 5 after the update. RefreshProcessBar(true) shows 4/31, and the
    /// animation later fills to 5/31. This assumes showTime is the challenge's date.
    /// </summary>
    public void ShowWithWinPanel(DateTime showTime)
    {
        IsThisPanelShow = true;

        ExceptTime = showTime.Date.Ticks;

        DeviceChangeEvent();

        if (_firstPos == Vector3.zero)
        {
            _firstPos = DailyChallengeItemList[0].transform.localPosition;
        }
        InitCalendar(showTime);
        UpdateChallengeDate();
        // GetLatestUncompleteDay runs after the update, so the day just won is no longer chosen as
        // unplayed.
        RefreshDayInfo(GetLatestUncompleteDay());
        RefreshProcessBar(true);
        // The inner panel stays hidden for the first second while the object is active;
        // DelayShowPanel reveals it.
        Panel.gameObject.SetActive(false);
        gameObject.SetActive(true);
        InitCrown();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyChallengePanel", OnBackKeyPressed);
        StartCoroutine(DelayShowPanel(showTime.Day));

        // Set so that Hide can still run the post-win steps if the panel is closed before
        // FinishCrownEffect fires.
        doWinProcess = true;
        StartCoroutine(FinishCrownEffect());
    }

    IEnumerator DelayShowPanel(int day)
    {
        yield return new WaitForSeconds(1.0f);
        Panel.gameObject.SetActive(true);

        if (NewGamePage.Instance != null)
        {
            // Hides the main canvas again at reveal time.
            NewGamePage.Instance.RenderMainCanvas(false);
        }

        StartCrownEffect(day);
    }

    public IEnumerator FinishCrownEffect()
    {
        // The crown chain ends about 4.1 s after the start: a 1 s wait, 0.5 + 0.8 s to the cell,
        // 0.5 + 0.8 s to the bar and a 0.5 s fill. This wait lands just after it.
        yield return new WaitForSeconds(4.2f);
        DoAfterCrownEffect();
    }

    /// <summary>
    /// True only between ShowWithWinPanel and DoAfterCrownEffect. Hide deactivates the object,
    /// which stops its coroutines, so the steps run once.
    /// </summary>
    bool doWinProcess = false;
    public void DoAfterCrownEffect()
    {
        doWinProcess = false;

        DateTime datetime = GameData.Instance.DailyDateTime;

        // Zero-padded date such as "20240305", the same form OnStartDailyChallengeGame builds.
        string dailyinfo = string.Format("{0}{1}{2}", datetime.Year, datetime.Month < 10 ? "0" + datetime.Month : datetime.Month.ToString(), datetime.Day < 10 ? "0" + datetime.Day : datetime.Day.ToString());

        bool returnCompleted = false;
        // The challenge-win task advances only when PlayerData reports this date as a new win; if
        // that reports no completion, the general win task advances instead.
        if (PlayerData.Instance.CheckNewChallengeWinDate(dailyinfo))
        {
            returnCompleted = WorldmapManager.Instance.UpdateTaskProcess(TaskType.ChallengeWinCount);
        }
        if (!returnCompleted)
        {
            //若贏今日挑戰不會多算贏關卡
            WorldmapManager.Instance.UpdateTaskProcess(TaskType.GameWinCount);
        }

        // The rating prompt is shown at most once per day, and only when the win count is a
        // multiple of 3, which includes 0.
        if (!CommonSetting.Instance.IsRated && !GameData.Instance.RateShowToday && PlayerData.Instance.GetWinCount() % 3 == 0)
        {
            GameData.Instance.RateShowToday = true;
            PopupManager.Instance.AddPopupAction(PopupPanel.RateUsPanel);
        }

        // The month key has no padding, for example "20243" for March 2024. It must be built the
        // same way in every method that reads MonthDailyInfoDic.
        // The month is the challenge's own, whatever month the calendar shows now; its key is
        // present because UpdateChallengeDate counted the win under it.
        string month = string.Format("{0}{1}", datetime.Year, datetime.Month);
        // Each trophy fires only on the win that makes the count equal its threshold. Every month
        // has at least 28 days, so the full-month check never coincides with 10 or 20.
        if (PlayerData.Instance.MonthDailyInfoDic[month] == 10)
        {
            ArchieveManager.Instance.UpdateGetTrophyArchieveProcess(new GetTrophyEventData
            {
                TrophyType = 1,
            });
        }
        if (PlayerData.Instance.MonthDailyInfoDic[month] == 20)
        {
            ArchieveManager.Instance.UpdateGetTrophyArchieveProcess(new GetTrophyEventData
            {
                TrophyType = 2,
            });
        }
        if (PlayerData.Instance.MonthDailyInfoDic[month] == DateTime.DaysInMonth(datetime.Year, datetime.Month))
        {
            ArchieveManager.Instance.UpdateGetTrophyArchieveProcess(new GetTrophyEventData
            {
                TrophyType = 3,
            });
        }

        PopupManager.Instance.AddPopupAction(PopupPanel.DailyChallengeWinPanel);
        GameEventManager.OnGameSuccess.Invoke(NewGamePage.Instance.GetWinEvent());
    }

    public void UpdateChallengeDate()
    {
        // Nothing is recorded unless TimeManager is synced.
        if (TimeManager.Init.Sync)
        {
            // State 1 marks a win on the challenge's own date; state 2 marks a day won later.
            if (TimeManager.Init.Now().Date == GameData.Instance.DailyDateTime.Date)
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 1;
            }
            else
            {
                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] = 2;
            }
            string month = string.Format("{0}{1}", GameData.Instance.DailyDateTime.Year, GameData.Instance.DailyDateTime.Month);
            // The increment assumes the count leaves this day out. ShowWithWinPanel ensures that
            // by calling InitCalendar with ExceptTime set first.
            if (PlayerData.Instance.MonthDailyInfoDic.ContainsKey(month))
            {
                PlayerData.Instance.MonthDailyInfoDic[month]++;
            }
            else
            {
                PlayerData.Instance.MonthDailyInfoDic.Add(month, 1);
            }
            Debug.Log("UpdateChallengeDate : key: " + month + " | count: " + PlayerData.Instance.MonthDailyInfoDic[month]);
        }
    }

    public Transform CrownImage;
    public Transform RubyImage;

    public void InitCrown()
    {
        CrownImage.gameObject.SetActive(true);
        CrownImage.localPosition = Vector3.zero;
        // The ruby shows under the same condition that stores state 1: the challenge date is
        // today.
        if (TimeManager.Init.Now().Date == GameData.Instance.DailyDateTime.Date)
        {
            RubyImage.gameObject.SetActive(true);
        }
        else
        {
            RubyImage.gameObject.SetActive(false);
        }
        // The crown starts at the panel centre at 0.2 scale and grows to full size with an
        // overshoot.
        CrownImage.localScale = new Vector3(0.2f, 0.2f, 1);
        CrownImage.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    private void InitCalendar(DateTime showTime)
    {
        // Clears the old selection; RefreshDayInfo selects one cell again at the end.
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].SelectItem)
            {
                DailyChallengeItemList[i].UnSelect();
            }
        }

        ReferDateTime = showTime;
        DateTime firstday = new DateTime(showTime.Year, showTime.Month, 1);
        _monthTotalDay = DateTime.DaysInMonth(showTime.Year, showTime.Month);
        // Days up to today can be played in the current month. Months are compared by month number
        // only.
        int canPlayDay = TimeManager.Init.Now().Day;
        int dayOfWeek = (int)firstday.DayOfWeek;
        int currentMonth = TimeManager.Init.Now().Month;
        MonthTitle.text = showTime.Year + " " + LanguageService.Instance.GetFromFile("UI", string.Format("DailyChallenge.Month{0}", showTime.Month));

        int chooseDay = 1;
        if (currentMonth == showTime.Month)
        {
            BtnRight.image.sprite = RightArrowSprites[0];
            BtnLeft.image.sprite = LeftArrowSprites[1];
            chooseDay = TimeManager.Init.Now().Day;
        }
        else
        {
            BtnRight.image.sprite = RightArrowSprites[1];
            BtnLeft.image.sprite = LeftArrowSprites[0];

            // 99 is more than any month has, so every day of another month is playable and the
            // last day is the default choice.
            canPlayDay = 99;
            chooseDay = _monthTotalDay;
        }

        int totalcount = 0;
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (i >= _monthTotalDay)
            {
                DailyChallengeItemList[i].gameObject.SetActive(false);
            }
            else
            {
                // A 7-column grid where the column is the weekday (Sunday is 0). If the month
                // starts on Wednesday (3), day 1 is in column 3, row 0, and day 5 reaches 7, which
                // is column 0, row 1. Cells are 92 apart across and 72 down.
                int row = dayOfWeek % 7;
                int line = dayOfWeek / 7;

                DailyChallengeItemList[i].gameObject.SetActive(true);
                DailyChallengeItemList[i].gameObject.transform.localPosition = _firstPos + new Vector3(92 * row, -72 * line, 0);

                if (i < canPlayDay)
                {
                    DateTime day = new DateTime(Instance.ReferDateTime.Year, Instance.ReferDateTime.Month, i + 1);
                    long dayInfo = day.Date.Ticks;
                    // Fills a 0 for each playable day, so later code such as
                    // GetLatestUncompleteDay can index these dates directly.
                    if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(dayInfo))
                    {
                        PlayerData.Instance.DayDailyInfoDic[dayInfo] = 0;
                    }
                    // The excluded date draws as not won and is not counted in totalcount.
                    if (ExceptTime == dayInfo)
                    {
                        DailyChallengeItemList[i].Init(true, 0);
                    }
                    else
                    {
                        DailyChallengeItemList[i].Init(true, PlayerData.Instance.DayDailyInfoDic[dayInfo]);
                        if (PlayerData.Instance.DayDailyInfoDic[dayInfo] != 0)
                        {
                            totalcount++;
                        }
                    }

                    // This checks the stored state, not the forced one. The loop overwrites
                    // chooseDay, so it ends on the latest playable day that is not won; if there
                    // is none, it stays on today or on the month's last day.
                    if (PlayerData.Instance.DayDailyInfoDic[dayInfo] == 0)
                    {
                        chooseDay = i + 1;
                    }
                }
                else
                {
                    DailyChallengeItemList[i].Init(false);
                }
                dayOfWeek++;
            }
        }
        RefreshDayInfo(chooseDay);

        //ReCallCrownCount
        string showDateKey = string.Format("{0}{1}", ReferDateTime.Year, ReferDateTime.Month);
        if (!PlayerData.Instance.MonthDailyInfoDic.ContainsKey(showDateKey))
        {
            PlayerData.Instance.MonthDailyInfoDic[showDateKey] = 0;
        }
        // Brings the month's stored count into line with the days counted above.
        if (PlayerData.Instance.MonthDailyInfoDic[showDateKey] != totalcount)
        {
            Debug.LogWarning("Reset Month Data >>> " + showDateKey + " | " + PlayerData.Instance.MonthDailyInfoDic[showDateKey] + " : " + totalcount);
            PlayerData.Instance.MonthDailyInfoDic[showDateKey] = totalcount;
        }
    }

    /// <summary>
    /// Uses the same choice rule as InitCalendar but does not touch the cells or honour ExceptTime.
    /// It indexes DayDailyInfoDic directly, so InitCalendar must already have filled the shown
    /// month.
    /// </summary>
    private int GetLatestUncompleteDay()
    {
        //dont set chooseday to || chooseDay = chooseMonth.Day; because this function need  to run after month button setting
        int chooseDay = 1;
        int canPlayDay;
        int currentMonth = TimeManager.Init.Now().Month;

        if (currentMonth == ReferDateTime.Month)
        {
            canPlayDay = TimeManager.Init.Now().Day;
            chooseDay = TimeManager.Init.Now().Day;
        }
        else
        {
            canPlayDay = 99;
            chooseDay = _monthTotalDay;
        }


        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (i < _monthTotalDay && i < canPlayDay)
            {
                DateTime day = new DateTime(ReferDateTime.Year, ReferDateTime.Month, i + 1);
                long dayInfo = day.Date.Ticks;
                if (PlayerData.Instance.DayDailyInfoDic[dayInfo] == 0)
                {
                    chooseDay = i + 1;
                }
            }
        }
        return chooseDay;
    }

    private void StartCrownEffect(int day)
    {
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].DateNumber == day)
            {
                // The crown flies to the cell's completion icon and shrinks to 0.2 at the same
                // time; both tweens wait 0.5 s and last 0.8 s.
                CrownImage.DOMove(DailyChallengeItemList[i].CompleteIcon1.transform.position, 0.8f)
                .SetDelay(0.5f);
                CrownImage.DOScale(new Vector3(0.2f, 0.2f, 1), 0.8f)
                .OnStart(() =>
                {
                    PlayButtonClickSound("crown_drop");
                })
                .OnComplete(() =>
                {
                    // The lambda captures the loop variable i. The break below stops it from
                    // changing, so the completion callback still reaches the matched cell.
                    DailyChallengeItemList[i].Init(true);
                    UpdateProcessEffect();
                })
                .SetDelay(0.5f);
                break;
            }
        }
    }

    private void UpdateProcessEffect()
    {
        Vector3 phonePos;
        // The target bar follows the same orientation rule as the layout.
        if (DeviceChange.orientation <= 2)
        {
            phonePos = ProcessCrownTran.position;
        }
        else
        {
            phonePos = ProcessCrownHTran.position;
        }
        CrownImage.DOMove(phonePos, 0.8f).SetDelay(0.5f).OnComplete(() =>
            {
                // After the flight the crown is moved under the panel root, returned to full scale
                // and hidden; then the bar grows.
                CrownImage.SetParent(transform);
                CrownImage.localScale = Vector3.one;
                CrownImage.gameObject.SetActive(false);
                ShowProcessAdd();
            }
        );
    }

    public void ShowProcessAdd()
    {
        string showDateKey = string.Format("{0}{1}", ReferDateTime.Year, ReferDateTime.Month);
        int curCrown = PlayerData.Instance.MonthDailyInfoDic[showDateKey];
        // Fills to the stored count over the month length, for example 5 of 31 gives about 0.161;
        // the label updates only when the fill ends.
        ProcessFillImg.DOFillAmount((1f / _monthTotalDay) * curCrown, 0.5f).OnComplete(() =>
        {
            CrownCount.text = string.Format("{0} / {1}", curCrown, _monthTotalDay);
        });
        ProcessFillImgH.DOFillAmount((1f / _monthTotalDay) * curCrown, 0.5f).OnComplete(() =>
        {
            CrownCountH.text = string.Format("{0} / {1}", curCrown, _monthTotalDay);
        });
    }

    public void RefreshProcessBar(bool showProcessEff = false)
    {
        // The key is the same unpadded year and month as elsewhere; a missing key is created with
        // 0.
        string showDateTime = string.Format("{0}{1}", ReferDateTime.Year, ReferDateTime.Month);

        GoldCupCount.text = _monthTotalDay.ToString();
        GoldCupCountH.text = _monthTotalDay.ToString();


        if (!PlayerData.Instance.MonthDailyInfoDic.ContainsKey(showDateTime))
        {
            PlayerData.Instance.MonthDailyInfoDic[showDateTime] = 0;
        }

        int curCrown = PlayerData.Instance.MonthDailyInfoDic[showDateTime];

        // Shows one crown fewer, so ShowProcessAdd can animate the bar up to the real count.
        if (showProcessEff)
        {
            curCrown--;
        }

        CrownCount.text = string.Format("{0} / {1}", curCrown, _monthTotalDay);
        CrownCountH.text = string.Format("{0} / {1}", curCrown, _monthTotalDay);


        ProcessFillImg.gameObject.SetActive(true);
        ProcessFillImgH.gameObject.SetActive(true);

        ProcessFillImg.fillAmount = (1f / _monthTotalDay) * curCrown;
        ProcessFillImgH.fillAmount = (1f / _monthTotalDay) * curCrown;
    }

    private bool OnBackKeyPressed(string key)
    {
        // Closes the panel and returns false to BackKeyManager.
        Hide();
        return false;
    }

    public void Hide()
    {
        // Completes any pending post-win steps before the object is deactivated.
        if (doWinProcess)
        {
            DoAfterCrownEffect();
        }

        IsThisPanelShow = false;
        gameObject.SetActive(false);
        BackKeyManager.Init.RescindDelegate("DailyChallengePanel");
        // Removes the handler that DeviceChangeEvent added.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        ADController.Init.LoadLevelCheck(false);
        if (NewGamePage.Instance != null)
        {
            NewGamePage.Instance.RenderMainCanvas(true);
        }
    }

    public void OnClick(int index)
    {
        PlayButtonClickSound("button_click");
        // Indexes: 0 closes, 1 help, 2 previous month, 3 current month, 4 trophy progress, 5 play
        // the selected day, 6 month panel.
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                if (DailyHelpPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/DailyHelpPanel"));
                }
                DailyHelpPanel.Instance.Show();
                break;
            case 2:
                // Only a single month back is reachable: going back is allowed only from the
                // current month, and it always lands on the month before today.
                if (ReferDateTime.Month == TimeManager.Init.Now().Month)
                {
                    // Clears the forced date so no cell is drawn as not won while browsing.
                    ExceptTime = 0;
                    InitCalendar(TimeManager.Init.Now().AddMonths(-1));
                    RefreshProcessBar();
                }
                else
                {
                    if (AlertPanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/AlertPanel"));
                    }
                    AlertPanel.Instance.Show(LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip2"));
                }
                break;
            case 3:
                if (ReferDateTime.Month != TimeManager.Init.Now().Month)
                {
                    ExceptTime = 0;
                    InitCalendar(TimeManager.Init.Now());
                    RefreshProcessBar();
                }
                else
                {
                    if (AlertPanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/AlertPanel"));
                    }
                    AlertPanel.Instance.Show(LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip1"));
                }
                break;
            case 4:
                // The key exists because InitCalendar and RefreshProcessBar create it for the
                // shown month.
                string datestr = string.Format("{0}{1}", ReferDateTime.Year, ReferDateTime.Month);
                int crownCount = PlayerData.Instance.MonthDailyInfoDic[datestr];
                int maxDay = DateTime.DaysInMonth(ReferDateTime.Year, ReferDateTime.Month);
                string cup1Text;
                // Each line gives the days still needed or the reached tip. Example: 12 wins in a
                // 30-day month gives cup 1 reached, 8 more for cup 2 and 18 more for cup 3.
                if (crownCount < 10)
                {
                    cup1Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, 10 - crownCount, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup1"));
                }
                else
                {
                    cup1Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup1"));
                }

                string cup2Text;
                if (crownCount < 20)
                {
                    cup2Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, 20 - crownCount, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup2"));
                }
                else
                {
                    cup2Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup2"));
                }

                string cup3Text;
                if (crownCount < maxDay)
                {
                    cup3Text = LanguageService.Instance.GetFromFile("UI", "MonthPanel.CupNotFinish1", string.Empty, maxDay - crownCount, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup3"));
                }
                else
                {
                    cup3Text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Tip", string.Empty, LanguageService.Instance.GetFromFile("UI", "MonthPanel.Cup3"));
                }

                AlertPanel.Instance.Show(string.Format("{0}\n{1}\n{2}", cup1Text, cup2Text, cup3Text));
                break;
            case 5:
                // Hide runs first so the panel's back key and orientation hooks are removed before
                // the game starts.
                Hide();
                OnStartDailyChallengeGame();
                break;
            case 6:
                if (MonthPanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/MonthPanel"));
                }
                MonthPanel.Instance.Show();
                break;
        }
    }

    private void PlayButtonClickSound(string key)
    {
        if (GameRoot.Instance != null)
            GameRoot.Instance.PlayOneShot(key);
    }

    public void RenderPanel(bool show)
    {
        // Only the alpha changes; the group's interactable and raycast settings are left as they
        // are.
        canvasGroup.alpha = show ? 1 : 0;
    }


    public void OnStartDailyChallengeGame()
    {
        // Zero-padded date of the selected day, for example "20240305".
        string datestr = string.Format("{0}{1}{2}", _chooseTime.Year, _chooseTime.Month < 10 ? "0" + _chooseTime.Month : _chooseTime.Month.ToString(), _chooseTime.Day < 10 ? "0" + _chooseTime.Day : _chooseTime.Day.ToString());
        // DoAfterCrownEffect and UpdateChallengeDate later read this date.
        GameData.Instance.DailyDateTime = _chooseTime.Date;
        GameData.Instance.DailyChallenge = true;

        Debug.Log("day challenge dayinfo: " + datestr);
        GameEventManager.CheckOnGameLose(GameData.Instance.state);
        NewGamePage.Instance.StartDailyChallenge(datestr);
    }

    public void RefreshDayInfo(int day)
    {
        // day must lie between 1 and the days in the shown month, otherwise the DateTime
        // constructor throws.
        DateTime chooseTime = new DateTime(ReferDateTime.Year, ReferDateTime.Month, day);
        _chooseTime = chooseTime.Date;
        long dayInfo = chooseTime.Date.Ticks;
        DateText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.DateShow", string.Empty, MonthTitle.text, day);
        if (!PlayerData.Instance.DayDailyInfoDic.ContainsKey(dayInfo))
        {
            PlayerData.Instance.DayDailyInfoDic[dayInfo] = 0;
        }
        // A day not yet won offers "Start Challenge"; a won day offers "Replay".
        if (PlayerData.Instance.DayDailyInfoDic[dayInfo] == 0)
        {
            PlayText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.StartChallenge", "Start Challenge");
        }
        else
        {
            PlayText.text = LanguageService.Instance.GetFromFile("UI", "GameOver.Replay", "REPLAY");
        }

        // The landscape labels copy the portrait ones, so both layouts stay in step.
        LandscapeDateText.text = DateText.text;
        LandscapePlayText.text = PlayText.text;
        for (int i = 0; i < DailyChallengeItemList.Count; i++)
        {
            if (DailyChallengeItemList[i].SelectItem)
            {
                DailyChallengeItemList[i].UnSelect();
            }
        }
        // Only one cell is selected at a time: the loop above clears any other selection first.
        DailyChallengeItemList[day - 1].Select();
    }
}
