/*
 * Tracks the player's achievement progress and announces unlocks. Start sets the singleton,
 * creates the unlock queue and runs InitArchieve, which sizes the saved PlayerData lists to the
 * table, expires stale daily progress and subscribes to win and lose events. Each Update handler
 * walks every locked achievement of the matching Type, lets CheckEventData accept or reject the
 * event (it may also reset daily progress or record a challenge date), raises the progress and
 * calls CheckUnlockArchieve, which marks the item unlocked and queues its index. UnlockUpdate
 * releases queued indices one at a time as banner popups until ClickShowArchievePanel clears
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就系統Manager
/// </summary>
public class ArchieveManager : MonoBehaviour
{
    public static ArchieveManager Instance;

    /// <summary>
    /// 所有成就清單
    /// </summary>
    public ArchieveItem[] ArchieveItemArr;

    /// <summary>
    /// Indices unlocked but not yet shown; filled by CheckUnlockArchieve and drained by
    /// UnlockUpdate, GetUnlockIndex or ClickShowArchievePanel. It is created in Start, so Start
    /// must run before any progress update reaches CheckUnlockArchieve.
    /// </summary>
    private Queue<int> unlockIndexQueue;

    // 解鎖流程中
    public bool UnlockProcess;

    void Start()
    {
        Instance = this;
        unlockIndexQueue = new Queue<int>();
        InitArchieve();
    }

    /// <summary>
    /// 初始成就系統(PlayerPref用
    /// </summary>
    public void InitArchieve()
    {
        ArchieveItemArr = ArchieveData.ArchieveItems;
        // A null progress list is treated as a fresh save: the three per-entry lists get one
        // default slot per achievement, while ArchieveChallengeDate starts empty because it holds
        // challenge dates, not per-entry values.
        if (PlayerData.Instance.ArchieveProcessList == null)
        {
            // 全部初始
            PlayerData.Instance.ArchieveProcessList = new List<int>();
            PlayerData.Instance.ArchieveUnlockedList = new List<bool>();
            PlayerData.Instance.DailyArchieveLastDate = new List<DateTime>();
            PlayerData.Instance.ArchieveChallengeDate = new List<DateTime>();
            for (var i = 0; i < ArchieveItemArr.Length; i++)
            {
                PlayerData.Instance.ArchieveProcessList.Add(0);
                PlayerData.Instance.ArchieveUnlockedList.Add(false);
                PlayerData.Instance.DailyArchieveLastDate.Add(DateTime.MinValue);
            }
        }

        // 若有新的ITEM
        if (PlayerData.Instance.ArchieveProcessList.Count < ArchieveItemArr.Length)
        {
            if (!PlayerData.Instance.IsDataInit)
            {
                PlayerData.Instance.UncheckArchieve = true;
            }

            // Pads the three per-entry lists with 0, false and MinValue, e.g. 10 saved slots and
            // 13 entries add 3 to each; this assumes all three lists have the same length.
            var len = ArchieveItemArr.Length - PlayerData.Instance.ArchieveProcessList.Count;
            for (var i = 0; i < len; i++)
            {
                PlayerData.Instance.ArchieveProcessList.Add(0);
                PlayerData.Instance.ArchieveUnlockedList.Add(false);
                PlayerData.Instance.DailyArchieveLastDate.Add(DateTime.MinValue);
            }
        }

        // 若是每日成就 判斷上次刷新時間
        for (var i = 0; i < ArchieveItemArr.Length; i++)
        {
            if (!ArchieveItemArr[i].Daily)
                continue;
            // Daily progress is dropped once more than two days have passed since its last counted
            // day, e.g. last counted Monday 00:00 and now Wednesday 09:00 is 2.375 days. MinValue
            // gives a huge gap, so never-counted daily items are reset as well, which leaves their
            // 0 unchanged.
            if ((TimeManager.Init.Now().Subtract(PlayerData.Instance.DailyArchieveLastDate[i])).TotalDays > 2)
            {
                ResetArchieveProcess(i);
                PlayerData.Instance.DailyArchieveLastDate[i] = DateTime.MinValue;
            }
        }

        // Only win and lose events are subscribed here; the trophy and task update methods are
        // public and are not hooked up in this class.
        GameEventManager.OnGameSuccess += UpdateWinArchieveProcess;
        GameEventManager.OnGameLose += UpdateLoseProcess;
    }

    /// <summary>
    /// 更新勝利事件的的成就進度
    /// </summary>
    public void UpdateWinArchieveProcess(WinEventData data)
    {
        Debug.Log("get archieve event: " + data);
        for (var i = 0; i < ArchieveItemArr.Length; i++)
        {
            // 如果已解鎖 跳過
            if (PlayerData.Instance.ArchieveUnlockedList[i]) continue;
            // 如果不符合type 跳過
            if (ArchieveItemArr[i].Type != (int)GameEventType.Win) continue;

            // CheckEventData must run once per candidate item per event, since besides answering
            // it can reset daily progress and record the challenge date for DateInRow items.
            if (CheckEventData(i, data))
            {
                if (ArchieveItemArr[i].DateInRow)
                {
                    // Date-streak items do not count wins: their progress is replaced by the
                    // longest run of consecutive challenge days, so it can stay flat, and they
                    // unlock once that run reaches Value (5 for entry 10).
                    PlayerData.Instance.ArchieveProcessList[i] = GetLongestRowDate();
                }
                else
                {
                    PlayerData.Instance.ArchieveProcessList[i]++;
                }
                if (ArchieveItemArr[i].Daily)
                {
                    // The stored date feeds both the same-day rejection and the two-day expiry in
                    // CheckEventData.
                    PlayerData.Instance.DailyArchieveLastDate[i] = TimeManager.Init.Now().Date;
                }

                CheckUnlockArchieve(i);
            }
        }
    }

    /// <summary>
    /// 更新輸掉事件的成就進度
    /// </summary>
    public void UpdateLoseProcess()
    {
        for (var i = 0; i < ArchieveItemArr.Length; i++)
        {
            // 如果已解鎖 跳過
            if (PlayerData.Instance.ArchieveUnlockedList[i]) continue;
            // A loss breaks any win streak: a locked WinInRow item at 4 of 5 restarts from 0,
            // while unlocked items keep their value.
            if (ArchieveItemArr[i].WinInRow)
                PlayerData.Instance.ArchieveProcessList[i] = 0;
        }
    }

    /// <summary>
    /// 更新獲得獎盃事件的的成就進度
    /// </summary>
    public void UpdateGetTrophyArchieveProcess(GetTrophyEventData data)
    {
        Debug.Log("get archieve event");
        for (var i = 0; i < ArchieveItemArr.Length; i++)
        {
            // 如果已解鎖 跳過
            if (PlayerData.Instance.ArchieveUnlockedList[i]) continue;
            // 如果不符合type 跳過
            if (ArchieveItemArr[i].Type != (int)GameEventType.GetTrophy) continue;
            if (CheckEventData(i, data))
            {
                PlayerData.Instance.ArchieveProcessList[i]++;
                if (ArchieveItemArr[i].Daily)
                {
                    PlayerData.Instance.DailyArchieveLastDate[i] = TimeManager.Init.Now().Date;
                }
                CheckUnlockArchieve(i);
            }
        }
    }

    /// <summary>
    /// 更新達成任務獎勵的成就進度
    /// </summary>
    public void UpdateUnlockTaskArchieveProcess(CommonEventData data)
    {
        Debug.Log("get archieve event");
        for (var i = 0; i < ArchieveItemArr.Length; i++)
        {
            // 如果已解鎖 跳過
            if (PlayerData.Instance.ArchieveUnlockedList[i]) continue;
            // 如果不符合type 跳過
            if (ArchieveItemArr[i].Type != (int)GameEventType.UnlockTask) continue;
            if (CheckEventData(i, data))
            {
                PlayerData.Instance.ArchieveProcessList[i]++;
                if (ArchieveItemArr[i].Daily)
                {
                    PlayerData.Instance.DailyArchieveLastDate[i] = TimeManager.Init.Now().Date;
                }
                CheckUnlockArchieve(i);
            }
        }
    }

    /// <summary>
    /// 查詢成就是否可解鎖
    /// </summary>
    /// <param name="archieveIndex">archieveIndex</param>
    public void CheckUnlockArchieve(int archieveIndex)
    {
        // Reaching or passing Value unlocks; the Update loops skip unlocked items, so they queue
        // each index once. UncheckArchieve marks that there are unseen achievements.
        if (PlayerData.Instance.ArchieveProcessList[archieveIndex] >= ArchieveItemArr[archieveIndex].Value)
        {
            PlayerData.Instance.UncheckArchieve = true;
            unlockIndexQueue.Enqueue(archieveIndex);
            PlayerData.Instance.ArchieveUnlockedList[archieveIndex] = true;
        }
    }

    public void Update()
    {
        UnlockUpdate();
    }

    /// <summary>
    /// 解鎖廣播
    /// </summary>
    public void UnlockUpdate()
    {
        // Releases at most one index per frame, and only while no earlier unlock is in progress
        // and neither the settings nor the daily challenge panel is showing; otherwise the index
        // stays queued.
        if (unlockIndexQueue.Count > 0)
        {
            // 正在解鎖中就停止計算
            if (UnlockProcess) return;
            // 設置界面正在顯示的時候也停止計算
            if (SettingPanel.Instance != null && SettingPanel.Instance.IsThisPanelShow) return;
            // 挑戰界面正在顯示的時候也停止計算
            if (DailyChallengePanel.Instance != null && DailyChallengePanel.Instance.IsThisPanelShow)
            {
                return;
            }

            var index = unlockIndexQueue.Dequeue();
            // The dequeued index is captured by the lambda, which loads the UnlockArchieveBanner
            // prefab under PopupManager's UI parent and passes the index to its Init; if the load
            // or cast yields null, no banner appears.
            PopupManager.Instance.AddPopupAction(() =>
            {
                var popupObj = Instantiate(Resources.Load("Prefabs/items/UnlockArchieveBanner"), PopupManager.Instance.UiParent) as GameObject;
                if (popupObj != null)
                    popupObj.GetComponent<UnlockArchieveBanner>().Init(index);
            });

            // Blocks further releases; within this class only ClickShowArchievePanel clears it, so
            // until then later queued unlocks stay waiting.
            UnlockProcess = true;
        }
    }

    /// <summary>
    /// 刪除已經出現過的Queue
    /// </summary>
    public void ClickShowArchievePanel()
    {
        PlayerData.Instance.UncheckArchieve = false;
        // Drops all pending indices, so unlocks that have not had a banner are never shown by
        // UnlockUpdate; their unlocked flags stay set.
        unlockIndexQueue.Clear();
        UnlockProcess = false;
    }

    /// <summary>
    /// 檢查事件是否合理
    /// </summary>
    public bool CheckEventData(int archieveIndex, ICommonEventData data)
    {
        // 每日成就
        if (ArchieveItemArr[archieveIndex].Daily)
        {
            if (!PlayerData.Instance.DailyArchieveLastDate[archieveIndex].Equals(DateTime.MinValue))
            {
                // A second qualifying event on the same day, as judged by GameHelper.GetDayinfo,
                // is rejected, so a daily item counts at most one event per day.
                if (GameHelper.GetDayinfo(TimeManager.Init.Now()).Equals(GameHelper.GetDayinfo(PlayerData.Instance.DailyArchieveLastDate[archieveIndex])))
                    return false;
                // After a gap of more than two days the progress restarts and the current event
                // still counts, e.g. progress 6 with the last day four days ago ends up at 1.
                if ((TimeManager.Init.Now().Subtract(PlayerData.Instance.DailyArchieveLastDate[archieveIndex])).TotalDays > 2)
                {
                    ResetArchieveProcess(archieveIndex);
                    PlayerData.Instance.DailyArchieveLastDate[archieveIndex] = DateTime.MinValue;
                }
            }
        }

        switch (ArchieveItemArr[archieveIndex].Type)
        {
            case (int)GameEventType.Win: // 勝利事件
                var result = true;

                // 檢查每一項成就的解鎖條件是否合理
                if (ArchieveItemArr[archieveIndex].GameMode != -1)
                {
                    // These casts require Win-type items to receive WinEventData; any other boxed
                    // struct throws InvalidCastException.
                    result &= ArchieveItemArr[archieveIndex].GameMode == ((WinEventData)data).GameMode;
                }

                if (ArchieveItemArr[archieveIndex].ScoreMode != -1)
                {
                    result &= ArchieveItemArr[archieveIndex].ScoreMode == ((WinEventData)data).ScoreMode;
                }

                if (ArchieveItemArr[archieveIndex].DrawMode != -1)
                {
                    result &= ArchieveItemArr[archieveIndex].DrawMode == ((WinEventData)data).DrawMode;
                }

                // Dates are checked only after the filters pass: a date already stored rejects the
                // event, otherwise it is inserted so the caller's GetLongestRowDate sees it.
                if (result && ArchieveItemArr[archieveIndex].DateInRow)
                {
                    var date = ((WinEventData)data).ChallengeDateTime;
                    if (CheckRepeatDate(date))
                    {
                        result = false;
                    }
                    else
                    {
                        InsertDate2List(date);
                    }
                }

                Debug.Log(archieveIndex + " : " + result);

                return result;
            case (int)GameEventType.GetTrophy: // 獲得獎盃事件
                // Trophy items match only their exact TrophyType, 1, 2 or 3 for entries 5 to 7.
                return ArchieveItemArr[archieveIndex].TrophyType == ((GetTrophyEventData)data).TrophyType;
            case (int)GameEventType.UnlockTask: // 達成任務獎勵事件
                return true;
        }

        return false;
    }

    /// <summary>
    /// 重複日期檢查
    /// </summary>
    public bool CheckRepeatDate(DateTime time)
    {
        if (PlayerData.Instance.ArchieveChallengeDate == null)
            PlayerData.Instance.ArchieveChallengeDate = new List<DateTime>();

        if (PlayerData.Instance.ArchieveChallengeDate.Count == 0)
            return false;

        for (var i = 0; i < PlayerData.Instance.ArchieveChallengeDate.Count; i++)
        {
            // Only an exact DateTime match counts as a repeat, time of day included, so two events
            // on the same day with different times are both accepted.
            if (DateTime.Compare(PlayerData.Instance.ArchieveChallengeDate[i], time) == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// 將日期寫進List中
    /// </summary>
    public void InsertDate2List(DateTime time)
    {
        if (PlayerData.Instance.ArchieveChallengeDate == null)
            PlayerData.Instance.ArchieveChallengeDate = new List<DateTime>();

        if (PlayerData.Instance.ArchieveChallengeDate.Count == 0)
        {
            PlayerData.Instance.ArchieveChallengeDate.Add(time);
        }
        else
        {
            var deleteMarkList = new bool[PlayerData.Instance.ArchieveChallengeDate.Count];
            var insertIndex = -1;
            for (var i = 0; i < PlayerData.Instance.ArchieveChallengeDate.Count; i++)
            {
                // Keeps the list ascending: the new date goes before the first later entry, or at
                // the end when none is later, e.g. inserting the 3rd into [1st, 5th] gives [1st,
                // 3rd, 5th].
                var order = DateTime.Compare(PlayerData.Instance.ArchieveChallengeDate[i], time);
                if (order > 0)
                {
                    insertIndex = i;
                    break;
                }
                // 超過兩個月的資料刪除
                if (PlayerData.Instance.ArchieveChallengeDate[i].Subtract(TimeManager.Init.Now()).Days > 62)
                {
                    deleteMarkList[i] = true;
                }
            }

            if (insertIndex == -1)
            {
                PlayerData.Instance.ArchieveChallengeDate.Add(time);
            }
            else
            {
                PlayerData.Instance.ArchieveChallengeDate.Insert(insertIndex, time);
            }
        }

    }

    /// <summary>
    /// 取得最長連續日期累積
    /// 直接找出Max值
    /// </summary>
    public int GetLongestRowDate()
    {
        // An empty list gives 0 and a single date gives 1.
        if (PlayerData.Instance.ArchieveChallengeDate.Count <= 1)
            return PlayerData.Instance.ArchieveChallengeDate.Count;

        var longestTimes = 1;
        var curLongest = 1;
        for (var i = 0; i < PlayerData.Instance.ArchieveChallengeDate.Count; i++)
        {
            if (i == 0) continue;

            // Relies on the ascending order kept by InsertDate2List; neighbours less than two
            // whole days apart extend the run. Example: days 1, 2, 3, 5, 6 give runs of 3 and 2,
            // so 3 is returned.
            if (PlayerData.Instance.ArchieveChallengeDate[i].Subtract(PlayerData.Instance.ArchieveChallengeDate[i - 1]).Days < 2)
            {
                curLongest++;
                if (curLongest > longestTimes)
                    longestTimes = curLongest;
            }
            else
            {
                curLongest = 1;
            }
        }

        return longestTimes;
    }

    /// <summary>
    /// 重置成就進度
    /// </summary>
    public void ResetArchieveProcess(int archieveIndex)
    {
        Debug.Log("RESET Archieve Process: " + archieveIndex);
        PlayerData.Instance.ArchieveProcessList[archieveIndex] = 0;
    }

    /// <summary>
    /// 取得所有未跳出的成就
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllUnlockIndex()
    {
        // Returns null instead of an empty list when nothing is pending; otherwise a copy in
        // dequeue order that leaves the queue unchanged.
        if (unlockIndexQueue == null || unlockIndexQueue.Count == 0) return null;
        return unlockIndexQueue.ToList();
    }

    /// <summary>
    /// 取得解鎖成就的Index
    /// </summary>
    /// <returns></returns>
    public int GetUnlockIndex()
    {
        // Queue.Dequeue throws InvalidOperationException when the queue is empty.
        return unlockIndexQueue.Dequeue();
    }

    public Sprite GetBadgeImage(int index)
    {
        // Sprite names are one-based: index 0 loads "1" from the ArchieveBadge set.
        return Assets.Scripts.Util.Res.SpriteGet("ArchieveBadge", (index + 1).ToString(), false);
    }
}

public struct WinEventData : ICommonEventData
{
    public int ScoreMode;
    public int DrawMode;
    public int GameMode;
    public DateTime ChallengeDateTime;

    public override string ToString()
    {
        // The challenge date is printed only for GameMode 3, the mode used by the date-based
        // entries 10 to 12.
        if (GameMode == 3)
        {
            return string.Format("Score: {0} | Draw: {1} | Game: {2} | ChallengeDate: {3}", ScoreMode, DrawMode, GameMode, ChallengeDateTime);
        }
        else
        {
            return string.Format("Score: {0} | Draw: {1} | Game: {2}", ScoreMode, DrawMode, GameMode);
        }
    }
}

public struct GetTrophyEventData : ICommonEventData
{
    public int TrophyType;

    public override string ToString()
    {
        return string.Format("TrophyType: {0}", TrophyType);
    }
}
