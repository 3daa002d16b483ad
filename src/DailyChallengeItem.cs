/*
 * Draws one day cell of the daily challenge calendar. Init(bool) looks up the day's completion
 * value in the player's day records and passes it to Init(bool, int). That method resets the cell,
 * shows an icon or the number according to the value, and stores the value together with the
 * reached flag. Select and UnSelect later recolor the cell from those stored values, so Init must
 * run first. OnClick sends the day number to the panel.
 */
using System;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeItem : MonoBehaviour
{
    public GameObject NumberTextGo;
    public Image NumberBg;
    public Image CompleteIcon1;
    public Image CompleteIcon2;
    public int DateNumber;
    public bool SelectItem;

    private bool reachTime;
    private int completeStatus;
    private Text NumberText;

    public void Init(bool reachtime)
    {
        int complete = 0;
        if (reachtime)
        {
            // The day is built from the panel's reference year and month plus DateNumber, which
            // must be a valid day of that month or the DateTime constructor throws. The record key
            // is that date's tick count.
            DateTime dateTime = new DateTime(DailyChallengePanel.Instance.ReferDateTime.Year, DailyChallengePanel.Instance.ReferDateTime.Month, DateNumber);
            long keyId = dateTime.Date.Ticks;

            if (PlayerData.Instance.DayDailyInfoDic.ContainsKey(keyId))
            {
                complete = PlayerData.Instance.DayDailyInfoDic[keyId];
            }
            else
            {
                // A day with no record is stored as 0, so building a reached cell also adds its
                // entry.
                PlayerData.Instance.DayDailyInfoDic[keyId] = 0;
            }
        }

        Init(reachtime, complete);
    }

    public void Init(bool reachtime, int complete)
    {
        Button btn = this.gameObject.GetComponent<Button>();
        InitStatus();
        if (reachtime)
        {
            // Values 1 and 2 pick the two completion icons; any other value shows the day number
            // on the not-complete color.
            if (complete == 1)
            {
                CompleteIcon1.gameObject.SetActive(true);
            }
            else if (complete == 2)
            {
                CompleteIcon2.gameObject.SetActive(true);
            }
            else
            {
                NumberBg.color = GameConfig.DailyChallengeNotCompleteColor;
                NumberTextGo.SetActive(true);
            }

            btn.interactable = true;
        }
        else
        {
            btn.interactable = false;
            NumberTextGo.SetActive(true);
            NumberBg.color = new Color(0, 0, 0, 0);
            InitNumberText();
            // Dividing by 255 turns the 0–255 channel values into Unity's 0–1 color range.
            NumberText.color = new Color(55, 88, 121, 255) / 255;
        }

        this.completeStatus = complete;
        this.reachTime = reachtime;
    }

    private void InitNumberText()
    {
        if (this.NumberText == null)
        {
            this.NumberText = NumberTextGo.GetComponent<Text>();
        }
    }

    public void UnSelect()
    {
        if (SelectItem)
        {
            if (!reachTime)
            {
                NumberBg.color = GameConfig.DailyChallengeNotReachColor;
            }
            else
            {
                if (completeStatus == 0)
                {
                    NumberBg.color = GameConfig.DailyChallengeNotCompleteColor;
                }
                else
                {
                    NumberBg.color = Color.white;
                }
            }

            SelectItem = false;
            InitNumberText();
            NumberText.color = Color.white;
        }
    }

    public void Select()
    {
        SelectItem = true;
        if (completeStatus != 0)
        {
            // Completed days (any nonzero status) get one highlight color and open days another;
            // both use white text.
            this.NumberBg.color = new Color(152f / 255, 30f / 255, 37f / 255);
        }
        else
        {
            this.NumberBg.color = new Color(75, 184, 39, 255) / 255;
        }

        InitNumberText();
        NumberText.color = Color.white;
    }

    private void InitStatus()
    {
        CompleteIcon1.gameObject.SetActive(false);
        CompleteIcon2.gameObject.SetActive(false);
        NumberBg.color = Color.white;
        NumberTextGo.SetActive(false);
        InitNumberText();
        NumberText.color = Color.white;
    }

    public void OnClick()
    {
        DailyChallengePanel.Instance.RefreshDayInfo(DateNumber);
    }
}
