/*
 * Drives the panel shown around a winning deal's solution replay. Start fades in the mask and
 * slides the panel up from below, then shows or hides a native ad by orientation. InitShowReplay
 * offers to start the replay, and InitEndReplay shows the end-of-replay choices and keeps the
 * ReplayHelper so it can be destroyed later. Each action slides the panel out and destroys it
 * through Hide or NewGameHide, which also release the back-key handler registered under
 * "ShowReplayPanel".
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShowReplayPanel : MonoBehaviour
{
	public Image mask;

	public RectTransform Rect;

	public GameObject ShowReplayItem;

	public GameObject EndReplayItem;

	public Text ReplayDealNo;

	public Text ReplayDealSteps;

	public Text ReplayDealTime;

	private ReplayHelper helper;

	public AdmobNativeItem NativeItem;

	public void Start()
	{
		mask.color = new Color(0f, 0f, 0f, 0f);
		// The mask starts fully transparent and reaches half opacity over the same 0.8 seconds as
		// the slide-in.
		mask.DOFade(0.5f, 0.8f);
		Rect.localPosition = new Vector3(0f, -1280f, 0f);
		Rect.DOLocalMoveY(0f, 0.8f, false).SetEase(Ease.OutBack);
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
		DeviceChangeOnOnOrientationChange();
	}

	protected virtual void DeviceChangeOnOnOrientationChange()
	{
		// The native ad is shown only when orientation is 2 or less and hidden for larger values.
		if (DeviceChange.orientation <= 2)
		{
			NativeItem.InitNativeAd();
			return;
		}
		NativeItem.HideNativeAd();
	}

	public void InitShowReplay()
	{
		// Before the replay, the back key just closes the panel.
		BackKeyManager.Init.ReceiveDelegateArgsFunc("ShowReplayPanel", OnBackKeyClose, false, 1f);
		UpdateDealInfo();
		ShowReplayItem.SetActive(true);
		EndReplayItem.SetActive(false);
	}

	public void InitEndReplay(ReplayHelper replayerHelper)
	{
		// After a replay ends, the back key acts like the New Game button, which also destroys the
		// stored replay object.
		BackKeyManager.Init.ReceiveDelegateArgsFunc("ShowReplayPanel", OnBackKeyNewGame, false, 1f);
		UpdateDealInfo();
		helper = replayerHelper;
		ShowReplayItem.SetActive(false);
		EndReplayItem.SetActive(true);
	}

	public void UpdateDealInfo()
	{
		// Deal number, solution step count and solution time all come from GameData's winning-deal
		// fields, so they must be filled before either Init method runs.
		ReplayDealNo.text = "#-" + GameData.Instance.WinningDealNumber;
		ReplayDealSteps.text = GameData.Instance.WinDealSolutionStep.ToString();
		ReplayDealTime.text = GameHelper.CalculateTime(GameData.Instance.WinDealSolutionTime, false);
	}

	public void ClickClose()
	{
		Hide();
	}

	public void ClickShow()
	{
		Hide();
		// A cardMode of 3 is tracked as the three-card solution event and any other value as the
		// one-card event.
		if (GameData.Instance.cardMode == 3)
		{
			AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SolutionShowPlay_3);
		}
		else
		{
			AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SolutionShowPlay_1);
		}
		// The replay page is created under NewGamePage's UI parent; the cast gives null if the
		// loaded asset is not a GameObject, which is why the replay start is guarded.
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ShowReplayPage"), NewGamePage.Instance.UIParent) as GameObject;
		GameEventManager.CheckOnGameLose(GameData.Instance.state);
		if (obj != null)
		{
			obj.GetComponent<ReplayHelper>().StartShowReplay();
		}
	}

	public void ClickNewGame()
	{
		NewGameHide();
		// helper is set only by InitEndReplay, so this cleanup runs only when leaving a finished
		// replay.
		if (helper != null)
		{
			NewGamePage.Instance.IsShowReplay = false;
			GameData.Instance.state = GameState.LevelClear;
			UnityEngine.Object.Destroy(helper.gameObject);
		}
		GameData.Instance.Intial();
		AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.NewGamePanelClicked);
		NewGamePanel.Instance.Show();
	}

	public void ClickReplay()
	{
		Hide();
		if (helper != null)
		{
			NewGamePage.Instance.IsShowReplay = false;
			GameData.Instance.state = GameState.LevelClear;
			UnityEngine.Object.Destroy(helper.gameObject);
		}
		// The current cardMode is carried into the restart fields before Intial, so the replayed
		// deal keeps the same draw mode.
		GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
		GameData.Instance.ChangeDrawMode = false;
		GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
		GameData.Instance.Intial();
		GameData.Instance.IsRestart = true;
		NewGamePage.Instance.StartGame(false);
	}

	private bool OnBackKeyClose(string key)
	{
		Hide();
		return false;
	}

	private bool OnBackKeyNewGame(string key)
	{
		ClickNewGame();
		return false;
	}

	public void Hide()
	{
		NewGamePage.Instance.ShowReplay(false);
		NativeItem.HideNativeAd();
		// SetUpdate(true) lets the slide-out run even when Time.timeScale is zero; the panel
		// object is destroyed only after the 0.8-second tween finishes.
		Rect.DOLocalMoveY(-1280f, 0.8f, false).SetEase(Ease.InBack).SetUpdate(true)
			.OnComplete(delegate
			{
				// Hide asks for a new native ad once the panel is gone, whereas NewGameHide does
				// not.
				AdmobNativeManager.Instance.RequestNativeAd();
				UnityEngine.Object.Destroy(gameObject);
			});
		BackKeyManager.Init.RescindDelegate("ShowReplayPanel");
	}

	public void NewGameHide()
	{
		NewGamePage.Instance.ShowReplay(false);
		NativeItem.HideNativeAd();
		Rect.DOLocalMoveY(-1280f, 0.8f, false).SetEase(Ease.InBack).SetUpdate(true)
			.OnComplete(delegate
			{
				UnityEngine.Object.Destroy(gameObject);
			});
		BackKeyManager.Init.RescindDelegate("ShowReplayPanel");
	}
}
