/*
 * Shows an animated popup after a task is finished: it first announces the location just reached,
 * and then, if another task exists, slides out and back in to show the next trip. Both the
 * vertical and horizontal layouts are filled identically, and only one is active according to
 * DeviceChange.orientation. Start fades the mask, slides the panel in and calls Init. ContinueTrip
 * and ClickContinue then choose between ShowNextLocation, which runs InitNextTrip, and Hide or
 * HideNow. Those two remove the back-key and orientation handlers that Init registered. The shared
 * curThemeIndex plus 2000 gives the background style value used by preview and set.
 */
using Assets.Scripts.Data;
using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.UI;

public class TaskCompletePanel : MonoBehaviour
{
	public Image mask;

	public RectTransform Rect;

	public RectTransform Rect_V;

	public RectTransform Rect_H;

	public Text TitleText_V;

	public Text TitleText_H;

	public Text LocationNameText_V;

	public Text LocationNameText_H;

	public Text TaskDescText_V;

	public Text TaskDescText_H;

	public Image BackgroundImg_V;

	public Image BackgroundImg_H;

	public GameObject FinishItem_V;

	public GameObject FinishItem_H;

	public GameObject ContinueItem_V;

	public GameObject ContinueItem_H;

	public Button PreviewBtnH;

	public Button PreviewBtnV;

	public PreviewPageItem PreviewItem;

	private Canvas panelCanvas;

	/// <summary>
	/// True while the finished-location view is shown and false after InitNextTrip; ClickContinue
	/// uses it to choose between advancing and closing.
	/// </summary>
	private bool IsFinishPanel = true;

	/// <summary>
	/// Location index of the task currently shown; it stays -1 until Init runs.
	/// </summary>
	private int curThemeIndex = -1;

	private readonly WorldmapManager _worldmapManager = WorldmapManager.Instance;

	public void Start()
	{
		mask.color = new Color(0, 0, 0, 0);
		mask.DOFade(0.8f, 0.8f).SetDelay(0.5f);
		// Starts off-screen to the right (1280 in landscape, 720 in portrait) and slides to 0
		// after the same 0.5s delay as the mask fade.
		Rect.localPosition = new Vector3(Screen.width > Screen.height ? 1280 : 720, 0, 0);
		Rect.DOLocalMoveX(0, 0.8f).SetDelay(0.5f).SetEase(Ease.OutBack);

		Init();
	}

	public void Init()
	{
		IsFinishPanel = true;
		// Init reads the entry before CurTaskIndex, while InitNextTrip reads the entry at it; with
		// CurTaskIndex 3 the panel first shows task 2's location, then task 3's.
		var taskIndex = PlayerData.Instance.CurTaskIndex - 1;
		curThemeIndex = _worldmapManager.TaskItemList[taskIndex].LocationIndex;
		TitleText_V.text =
			LanguageService.Instance.GetFromFile("UI", "TaskFinish.FinishTitle", "Arrived At a New Location!");
		TitleText_H.text =
			LanguageService.Instance.GetFromFile("UI", "TaskFinish.FinishTitle", "Arrived At a New Location!");
		LocationNameText_V.text = _worldmapManager.LocationNameDict[curThemeIndex];
		LocationNameText_H.text = _worldmapManager.LocationNameDict[curThemeIndex];
		TaskDescText_V.gameObject.SetActive(false);
		TaskDescText_H.gameObject.SetActive(false);
		BackgroundImg_H.sprite = _worldmapManager.BgHSpritDict[curThemeIndex];
		BackgroundImg_V.sprite = _worldmapManager.BgHSpritDict[curThemeIndex];
		FinishItem_H.SetActive(true);
		FinishItem_V.SetActive(true);
		ContinueItem_H.SetActive(false);
		ContinueItem_V.SetActive(false);
		// In this view the preview offers a set option; InitNextTrip removes these listeners and
		// adds its own.
		PreviewBtnH.onClick.AddListener(ClickPreview);
		PreviewBtnV.onClick.AddListener(ClickPreview);
		// Registered under the key "TaskCompletePanel", which Hide and HideNow rescind; pressing
		// back acts like continue.
		BackKeyManager.Init.ReceiveDelegateArgsFunc("TaskCompletePanel", OnBackKeyPressed, false, 1f);
		DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
		// Called once directly so the right layout is active before any orientation change fires.
		DeviceChangeOnOnOrientationChange();
	}

	public void InitNextTrip()
	{
		IsFinishPanel = false;
		var taskIndex = PlayerData.Instance.CurTaskIndex;
		curThemeIndex = _worldmapManager.TaskItemList[taskIndex].LocationIndex;
		TitleText_V.text = LanguageService.Instance.GetFromFile("UI", "TaskFinish.NewTripTitle", "Continue The Trip");
		TitleText_H.text = LanguageService.Instance.GetFromFile("UI", "TaskFinish.NewTripTitle", "Continue The Trip");
		LocationNameText_V.text = _worldmapManager.LocationNameDict[curThemeIndex];
		LocationNameText_H.text = _worldmapManager.LocationNameDict[curThemeIndex];
		TaskDescText_V.gameObject.SetActive(true);
		TaskDescText_H.gameObject.SetActive(true);
		// The localized format gets the task info as its argument; when the key is missing, the
		// empty fallback leaves the text empty.
		var taskStr = string.Format(
			LanguageService.Instance.GetFromFile("UI", "TaskFinish.TaskInfo", string.Empty),
			_worldmapManager.GetTaskInfo(taskIndex));
		TaskDescText_V.text = taskStr;
		TaskDescText_H.text = taskStr;
		// Clears the finish-view listeners so the buttons only open the next-location preview,
		// which has no set action.
		PreviewBtnH.onClick.RemoveAllListeners();
		PreviewBtnV.onClick.RemoveAllListeners();
		PreviewBtnH.onClick.AddListener(ClickPreviewNext);
		PreviewBtnV.onClick.AddListener(ClickPreviewNext);
		BackgroundImg_H.sprite = _worldmapManager.BgHSpritDict[curThemeIndex];
		BackgroundImg_V.sprite = _worldmapManager.BgHSpritDict[curThemeIndex];
		FinishItem_H.SetActive(false);
		FinishItem_V.SetActive(false);
		ContinueItem_H.SetActive(true);
		ContinueItem_V.SetActive(true);
	}

	private void DeviceChangeOnOnOrientationChange()
	{
		if (DeviceChange.orientation <= 2)
		{
			Rect_V.gameObject.SetActive(true);
			Rect_H.gameObject.SetActive(false);
		}
		else
		{
			Rect_V.gameObject.SetActive(false);
			Rect_H.gameObject.SetActive(true);
		}
	}

	private bool OnBackKeyPressed(string key)
	{
		ClickContinue();
		return false;
	}

	public void ClickPreview()
	{
		// Style id is the location index plus 2000, the same encoding stored in
		// CommonSetting.Background; for example, location 5 gives 2005.
		PreviewItem.InitPreview(curThemeIndex + 2000, true);
		PreviewItem.SetThemeAction = ClickPreviewSet;
		PreviewItem.BackAction = ClickPreviewContinue;
	}

	public void ClickPreviewNext()
	{
		PreviewItem.InitPreview(curThemeIndex + 2000, false);
		PreviewItem.Clean();
		PreviewItem.BackAction = ClickPreviewContinue;
	}

	public void ClickPreviewSet()
	{
		ClickSet(true);
	}

	public void ClickPreviewContinue()
	{
		PreviewItem.Hide();
		ClickContinue(true);
	}

	public void ClickSet(bool hideNow = false)
	{
		// The hideNow flag passes through to ContinueTrip, so closing from the preview skips the
		// slide-out animation.
		CommonSetting.Instance.Background = curThemeIndex + 2000;
		AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.ThemeUsedInNotice, curThemeIndex + 2000);
		Assets.Scripts.Component.Page.NewGamePage.Instance.RefreshBackground();
		ContinueTrip(hideNow);
	}

	public void Hide()
	{
		Debug.Log("hide");
		// SetUpdate(true) runs the tween on unscaled time. Destruction and clearing of the popup
		// flag wait for completion, while the back-key and orientation handlers are removed at
		// once.
		Rect.DOLocalMoveX(Screen.width > Screen.height ? -1280 : -720, 0.8f).SetEase(Ease.InBack).SetUpdate(true).OnComplete((() =>
		{
			PreviewItem.Clean();
			Destroy(gameObject);
			PopupManager.Instance.IsPopupPanel = false;
		}));
		BackKeyManager.Init.RescindDelegate("TaskCompletePanel");
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
	}

	/// <summary>
	/// Performs the same cleanup as Hide, but immediately and without the slide-out.
	/// </summary>
	public void HideNow()
	{
		Debug.Log("hide now");

		PreviewItem.Clean();
		Destroy(gameObject);
		PopupManager.Instance.IsPopupPanel = false;
		BackKeyManager.Init.RescindDelegate("TaskCompletePanel");
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
	}

	public void ContinueTrip(bool hideNow = false)
	{
		// When another task exists, the preview is hidden and the panel slides to the next
		// location instead of closing.
		if (_worldmapManager.CheckNextTask())
		{
			PreviewItem.Hide();
			ShowNextLocation();
		}
		else
		{
			if (hideNow)
			{
				HideNow();
			}
			else
			{
				Hide();
			}
		}
	}

	public void ClickContinue(bool hideNow = false)
	{
		Debug.Log("IsFinishPanel: " + IsFinishPanel);
		// The finish view may advance to the next trip, while the next-trip view always closes.
		if (IsFinishPanel)
		{
			ContinueTrip(hideNow);
		}
		else
		{
			if (hideNow)
			{
				HideNow();
			}
			else
			{
				Hide();
			}
		}
	}

	public void ShowNextLocation()
	{
		// Slides out to the left; once off-screen, the content is swapped, the panel jumps to the
		// right and slides back in after 0.2s.
		Rect.DOLocalMoveX(Screen.width > Screen.height ? -1280 : -720, 0.8f).SetEase(Ease.InBack).OnComplete((() =>
		{
			InitNextTrip();
			Rect.localPosition = new Vector3(Screen.width > Screen.height ? 1280 : 720, 0, 0);
			Rect.DOLocalMoveX(0, 0.8f).SetEase(Ease.OutBack).SetDelay(0.2f);
		}));
	}
}
