/*
 * Shows one world-map task tile: its location image and name, a lock mask, a finish label and, for
 * the player's current task, a progress bar. InitBg must be called first, because Refresh reads
 * TaskIndex and LocationIndex, which start at -1. Refresh sets every part from two checks: whether
 * WorldmapManager reports the task unlocked, and whether it is PlayerData's current task.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Data;

public class WorldmapItem : MonoBehaviour {

    public Image Img;
    public Button mapBtn;
    public GameObject FinishImg;
    public Text FinishTimeText;
    public GameObject LockMask;
    public GameObject ProcessItem;
    public Image ProcessFillImg;
    public Text ProcessText;
    public Text TaskText;
    public GameObject LocationNameItem;
    public Text LocationNameText;
    [HideInInspector]
    public int LocationIndex = -1;
    [HideInInspector]
    public int TaskIndex = -1;

    /// <summary>
    /// Read when the component is created, so WorldmapManager.Instance must already exist at that
    /// point.
    /// </summary>
    private readonly WorldmapManager _worldmapManager = WorldmapManager.Instance;

  
	// Use this for initialization
    public void InitBg(int taskId)
    {
        TaskIndex = taskId;
        LocationIndex = _worldmapManager.TaskItemList[taskId].LocationIndex;
        Img.sprite = _worldmapManager.BgHSpritDict[LocationIndex];
        Refresh();
    }

    public void Refresh()
    {
        bool unlocked = _worldmapManager.CheckThemeUnlocked(TaskIndex);
        mapBtn.interactable = unlocked;
        LockMask.SetActive(!unlocked);
       
        // The name label is hidden on the current task's tile and shown on all others.
        LocationNameItem.SetActive(TaskIndex != PlayerData.Instance.CurTaskIndex);
        LocationNameText.text = _worldmapManager.LocationNameDict[LocationIndex];
        LocationNameText.color = unlocked ? Color.white : Color.grey;

        Img.raycastTarget = unlocked;

        ShowFinishImg(unlocked);
        TaskText.gameObject.SetActive(unlocked || TaskIndex == PlayerData.Instance.CurTaskIndex);
        ProcessItem.SetActive(TaskIndex == PlayerData.Instance.CurTaskIndex);
        ShowProcessItem(TaskIndex == PlayerData.Instance.CurTaskIndex);
    }


    public void ShowProcessItem(bool show)
    {
        if (show)
        {
            int result;
            if (TaskIndex == PlayerData.Instance.CurTaskIndex)
            {
                // Only the current task shows live progress; any other task shows 0.
                result = PlayerData.Instance.CurTaskProcessValue;
            }else
            {
                result = 0;
            }

            int target = _worldmapManager.GetTaskTarget(TaskIndex);
            ProcessItem.SetActive(true);
            TaskText.text = _worldmapManager.GetTaskInfo(TaskIndex);
            // The fill is clamped to 1; for example, 7 of a target of 5 gives 1.4, drawn as full,
            // while the label still reads 7 / 5.
            ProcessFillImg.fillAmount = (float)result/target;
            if(ProcessFillImg.fillAmount>1) ProcessFillImg.fillAmount = 1;
            ProcessText.text = string.Format("{0} / {1}",result,target);
        }
        else
        {
            ProcessItem.SetActive(false);
        }
    }

    public void ShowFinishImg(bool show)
    {
        if (show)
        {
            // Shown for each unlocked task, using that task's entry in TaskFinishedDateDic as the
            // label text.
            string result =  PlayerData.Instance.TaskFinishedDateDic[TaskIndex];
            FinishImg.SetActive(true);
            FinishTimeText.text = result;
        }
        else
        {
            FinishImg.SetActive(false);
        }
    }
}
