/*
 * Replays a stored winning solution on the board as timed moves. StartShowReplay and RestartReplay
 * rebuild the move list from GameData.Instance.WinDealSolution, restart the game and begin
 * playback; Update counts down nextInterval and performs one move each time it drops below zero.
 * ChangeStatus keeps the control images, IsPlaying and the step speed in agreement, and playback
 * ends through ClickStopBtn once the list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Component;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回放帮助类，持有replay接口，处理回放的状态机控制等
/// </summary>
public class ReplayHelper : MonoBehaviour
{
    /// <summary>
    /// 回放要用到的列表
    /// </summary>
    [HideInInspector]
    public List<StepAction> ReplayActions;

    /// <summary>
    /// 回放
    /// </summary>
    [HideInInspector]
    public bool IsPlaying;

    //自定义参数
    #region 自定义参数

    /// <summary>
    /// 控制按钮对象
    /// </summary>
    public GameObject ControlBtn;

    /// <summary>
    /// 中间按钮的图片
    /// </summary>
    public Image PauseImage;

    /// <summary>
    /// 左边按钮的图片
    /// </summary>
    public Image PlayImage;
    /// <summary>
    /// 右边按钮的图片，快速回放
    /// </summary>
    public Image FastPlayImage;
    /// <summary>
    /// 中间按钮的三种状态
    /// </summary>
    public Sprite[] PauseImgs;

    /// <summary>
    /// 两个左边按钮的状态
    /// </summary>
    public Sprite[] PlayImgs;

    /// <summary>
    /// 右边按钮的状态
    /// </summary>
    public Sprite[] FastPlayImgs;

    /// <summary>
    /// 一次播放的间隔
    /// </summary>
    private  float stepInterval;

    /// <summary>
    /// 常规的播放速度，1次/s
    /// </summary>
    private const float stepIntervalNormal = 1;

    /// <summary>
    /// 快速播放的速度，2次/s
    /// </summary>
    private const float stepIntervalFast = 0.5f;

    /// <summary>
    /// 下次播放的间隔
    /// </summary>
    private float nextInterval;
    #endregion

    /// <summary>
    /// 主要的GamePage，这块的逻辑NewGamePage处理了
    /// </summary>
    private NewGamePage newGamePage = NewGamePage.Instance;

    /// <summary>
    /// 开始回放
    /// </summary>
    public void StartShowReplay()
    {
        GetReplayActions();
        Init();
        //开始的时候等待2秒在显示
        nextInterval = 2;
        NewGamePage.Instance.ShowReplay(true);

        // UpLoadDraw3 is true only in three-card mode, and the current mode is stored as the
        // starting draw state before Intial runs.
        GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
        GameData.Instance.ChangeDrawMode = false;
        GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        GameData.Instance.Intial();
        GameData.Instance.IsRestart = true;
        NewGamePage.Instance.StartGame(false);
        newGamePage.IsShowReplay = true;
        //关闭控制按钮
        ControlBtn.SetActive(false);
        // The control button stays hidden for 0.8 seconds after the replay starts.
        StartCoroutine(DelayShowControlBtn());
    }

    /// <summary>
    /// 重新开始回放 
    /// </summary>
    public void RestartReplay()
    {
        // Unlike StartShowReplay, this leaves the replay view and the control button as they are.
        IsPlaying = false;
        GetReplayActions();
        Init();
        //开始的时候等待2秒在显示
        nextInterval = 2;
        GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
        GameData.Instance.ChangeDrawMode = false;
        GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
        GameData.Instance.Intial();
        GameData.Instance.IsRestart = true;
        NewGamePage.Instance.StartGame(false);
    }

    /// <summary>
    /// 延时显示控制按钮
    /// </summary>
    /// <returns></returns>
    public IEnumerator DelayShowControlBtn()
    {
        yield return new WaitForSeconds(0.8f);
        ControlBtn.SetActive(true);
    }

    public void Update()
    {
        if (IsPlaying)
        {
            // A move happens on the first frame after the countdown goes below zero, so the real
            // gap is the interval plus up to one frame.
            if (nextInterval >= 0)
            {
                nextInterval -= Time.deltaTime;
            }
            else
            {
                ShowOneMove();
                // Checking after every move opens the end panel right after the last move rather
                // than one interval later.
                CheckStepEnd();
                nextInterval = stepInterval;
            }
        }
    }

    public void Init()
    {
        IsPlaying = true;
        ChangeStatus(ReplayStatus.Play);
        // ChangeStatus(Play) sets nextInterval to the one-second step, so it is set back to 2
        // afterwards to keep the longer opening delay.
        nextInterval = 2;
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    /// <param name="status">目标状态</param>
    public void ChangeStatus(ReplayStatus status)
    {
        // Each sprite array is read at indices 0 and 1, so it needs at least two entries; Play and
        // Fastplay also restart the countdown, so switching speed delays the next move by a full
        // new interval.
        switch (status)
        {
            case ReplayStatus.Pause:
                PauseImage.sprite = PauseImgs[1];
                PlayImage.sprite = PlayImgs[0];
                FastPlayImage.sprite = FastPlayImgs[0];
                IsPlaying = false;

            break;
            case ReplayStatus.Play:
                PauseImage.sprite = PauseImgs[0];
                PlayImage.sprite = PlayImgs[1];
                FastPlayImage.sprite = FastPlayImgs[0];
                IsPlaying = true;
                stepInterval = stepIntervalNormal;
                nextInterval = stepInterval;
            break;
            case ReplayStatus.Fastplay:
                PauseImage.sprite = PauseImgs[0];
                PlayImage.sprite = PlayImgs[0];
                FastPlayImage.sprite = FastPlayImgs[1];
                IsPlaying = true;
                stepInterval = stepIntervalFast;
                nextInterval = stepInterval;
            break;
            default:
            // Any value other than the three handled states throws.
            throw new ArgumentOutOfRangeException("status", status, null);
        }
    }

    /// <summary>
    /// 点击了关闭按钮
    /// </summary>
    public void ClickStopBtn()
    {
        // Pausing first stops Update from stepping while the board is cleared and the end panel is
        // created.
        ChangeStatus(ReplayStatus.Pause);

        //直接修改代码时候，回上个界面
        newGamePage.ClearGame();

        GameObject panelObj = Instantiate(Resources.Load("Prefabs/ShowReplayPanel"), NewGamePage.Instance.UIParent) as GameObject;
        if(null != panelObj)
        {
            panelObj.GetComponent<ShowReplayPanel>().InitEndReplay(this);
        }
    }

    /// <summary>
    /// 点击了暂停按钮
    /// </summary>
    public void ClickPauseBtn()
    {
        if (IsPlaying)
        {
            ChangeStatus(ReplayStatus.Pause);
        }
        else
        {
            // While paused, the middle button advances a single move instead of resuming, and
            // using it on the last move also opens the end panel.
            ShowOneMove();
            CheckStepEnd();  
        }
    }

    /// <summary>
    /// 点击了播放按钮
    /// </summary>
    public void ClickPlayBtn()
    {
        ChangeStatus(ReplayStatus.Play);
    }

    /// <summary>
    /// 点击了快速回放按钮
    /// </summary>
    public void ClickFastPlayBtn()
    {
        ChangeStatus(ReplayStatus.Fastplay);
    }

    /// <summary>
    /// 点击了重开按钮
    /// </summary>
    public void ClickRestartBtn()
    {
        RestartReplay();
    }

    public void GetReplayActions()
    {
        ReplayActions = ServerHelper.CreateSolutionActionList(GameData.Instance.WinDealSolution);
    }

    /// <summary>
    /// 展示一步
    /// </summary>
    public void ShowOneMove()
    {
   
        // An empty list performs no move.
        if (ReplayActions.Count <= 0)
        {
            return;
        }
        // Moves run from the front in solution order and each is removed once done, so the list
        // shrinks to empty as the replay advances.
        ReplayActions[0].DoStep();
        ReplayActions.RemoveAt(0);
    }

    /// <summary>
    /// 检查是否已经展示结束了
    /// </summary>
    public void CheckStepEnd()
    {
        if (ReplayActions.Count <= 0)
        {
            ClickStopBtn();
        }
    }
}
