/*
 * Declares three alert statuses and a debug MonoBehaviour that reads keyboard input once per frame
 * in Update. Its key handlers either call NewGamePage.Instance.WinGame or write achievement and
 * challenge data from PlayerData and ArchieveManager to the Unity log. OpenArchieve queues a popup
 * through PopupManager that loads the achievement panel prefab and shows it.
 */
using UnityEngine;

public enum AlertStatus
{
    VegasAlert, DailyNetFail, DailyDataError
}

public class TestOutput : MonoBehaviour
{
    /// <summary>
    /// Update returns early while this flag is false, so the component does nothing unless the flag
    /// is enabled in the inspector.
    /// </summary>
    public bool UseTestOutput = false;
    public bool test = false;
    public int testIndex = 0;

    public void Update()
    {
        if (UseTestOutput == false) return;

        if (Input.GetKeyDown(KeyCode.R))
        {
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Assets.Scripts.Component.Page.NewGamePage.Instance.WinGame();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            string outString = string.Empty;

            // Each date goes through GameHelper.GetDayinfo and is followed by " | ", so two dates
            // produce "a | b | ", with a trailing separator.
            for (int i = 0; i < Assets.Scripts.Data.PlayerData.Instance.ArchieveChallengeDate.Count; i++)
            {
                outString += GameHelper.GetDayinfo(Assets.Scripts.Data.PlayerData.Instance.ArchieveChallengeDate[i]) + " | ";
            }
            Debug.Log(outString);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            Debug.Log("紀錄前 史上最長挑戰連勝日期： " + ArchieveManager.Instance.GetLongestRowDate());
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            // ArchieveProcessList must hold at least thirteen entries; otherwise reading index 11
            // or 12 throws.
            Debug.Log("成就 11 / 12 進度： " + Assets.Scripts.Data.PlayerData.Instance.ArchieveProcessList[11] + " | " + Assets.Scripts.Data.PlayerData.Instance.ArchieveProcessList[12]);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            string outString = string.Empty;

            for (int i = 0; i < Assets.Scripts.Data.PlayerData.Instance.DailyArchieveLastDate.Count; i++)
            {
                outString += GameHelper.GetDayinfo(Assets.Scripts.Data.PlayerData.Instance.DailyArchieveLastDate[i]) + " | ";
            }
            Debug.Log(outString);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }
    public void OpenArchieve()
    {
        // The panel is not built here; the lambda runs whenever PopupManager executes its queued
        // action.
        PopupManager.Instance.AddPopupAction(() =>
        {
            // The as cast yields null instead of throwing when the instantiated object is not a
            // GameObject, and the null check then skips the panel.
            GameObject panelObject = Instantiate(Resources.Load("Prefabs/AchievementPanel")) as GameObject;
            if (panelObject != null)
            {
                AchievementPanel panel = panelObject.GetComponent<AchievementPanel>();
                panel.Show();
            }
        });
    }

    public void WinGame()
    {
        Assets.Scripts.Component.Page.NewGamePage.Instance.WinGame();
    }
}
