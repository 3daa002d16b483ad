/*
 * Fills one month tile of the daily challenge view for the current year. Months after the current
 * one show a locked cup with no frame, description or bottom row. Other months show the frame and
 * bottom row and take their cup picture and count from RefreshCupInfo. That method grades the
 * month's completed-day count, stored under a year-and-month key.
 */
using System;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using UnityEngine.UI;

public class MonthItem : MonoBehaviour
{
    public Image CupIcon;
    public Image ItemFrame;
    public Text CupCount;
    public Text DoingDesc;
    public Text MonthTitleText;
    public int MonthNumber;

    //记录此月份的总天数
    private string monthKey;
    private int monthTotalDay;
    private int currentStep;
    public GameObject BottomItem;
    [HideInInspector]
    public bool SelectItem;

    public void Init()
    {
        monthTotalDay = DateTime.DaysInMonth(TimeManager.Init.Now().Year, MonthNumber);
        // The key joins year and month with no padding, so month 3 of year Y gives "Y3".
        monthKey = string.Format("{0}{1}", TimeManager.Init.Now().Year, MonthNumber);
        MonthTitleText.text = Language.LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Month" + MonthNumber, string.Empty, new object[0]);

        if (MonthNumber > TimeManager.Init.Now().Month)
        {
            DoingDesc.gameObject.SetActive(false);
            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "bg_month_blue", false);

            ItemFrame.gameObject.SetActive(false);
            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup_L_5", false);
            BottomItem.SetActive(false);
            CupIcon.rectTransform.anchoredPosition = new Vector2(0, 0);
        }
        else
        {
            CupIcon.rectTransform.anchoredPosition = new Vector2(0, 12);
            DoingDesc.gameObject.SetActive(false);
            // The description shows only for the current month and the one before it. Its text
            // uses currentStep as left by the previous RefreshCupInfo call, which is 0 before the
            // first call and never 0 after it.
            if (TimeManager.Init.Now().Month == MonthNumber || TimeManager.Init.Now().Month - 1 == MonthNumber)
            {
                DoingDesc.gameObject.SetActive(true);
                if (currentStep == 0)
                {
                    DoingDesc.text = Language.LanguageService.Instance.GetFromFile("UI", "MonthPanel.DoingStatus0", string.Empty, new object[0]);
                }
                else
                {
                    DoingDesc.text = string.Empty;
                }
            }

            BottomItem.SetActive(true);
            ItemFrame.gameObject.SetActive(true);
            RefreshCupInfo();
        }
    }

    private void RefreshCupInfo()
    {
        if (!PlayerData.Instance.MonthDailyInfoDic.ContainsKey(monthKey))
        {
            PlayerData.Instance.MonthDailyInfoDic[monthKey] = 0;
        }

        // Grades the count: under 10 is step 4, under 20 is step 3, under the month's day count is
        // step 2, and anything else is step 1. For a 31-day month, a count of 25 gives step 2 and
        // the text "25/31".
        if (PlayerData.Instance.MonthDailyInfoDic[monthKey] < 10)
        {
            currentStep = 4;
            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup_L_4", false);
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[monthKey] < 20)
        {
            currentStep = 3;

            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup_L_3", false);
        }
        else if (PlayerData.Instance.MonthDailyInfoDic[monthKey] < monthTotalDay)
        {
            currentStep = 2;
            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup_L_2", false);
        }
        else
        {
            currentStep = 1;
            CupIcon.sprite = Res.SpriteGet("DailyChallenge", "cup_L_1", false);
        }

        CupCount.text = string.Format("{0}/{1}", PlayerData.Instance.MonthDailyInfoDic[monthKey], monthTotalDay);
    }
}
