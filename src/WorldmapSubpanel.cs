/*
 * Lists world map locations as selectable backgrounds in a scrolling grid and marks the selected
 * one. Awake initialises the items already in the inspector list. Refresh appends an item for each
 * task whose theme resource is loaded, moves the selection marker, updates the trailing
 * loading/text item and refreshes every item. Clicking an item stores the style 2000 + index in
 * CommonSetting.Background, reports a tracking event and refreshes. Content width and scroll
 * position depend on themeCount and orientation, and CurContentLength clamps scrolling in
 * SetCurTaskLoc.
 */
using System.Collections.Generic;
using Assets.Scripts.Data;
using Language;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WorldmapSubpanel : MonoBehaviour
{
	public RectTransform SelectImage;

	public List<WorldmapItem> LocationBgItemList;

	public GridLayoutGroup ContentGridLayout;

	public RectTransform ContentRect;

	/// <summary>
	/// Task count at the last AddNewThemeItem; ResetContentWidth sizes by it even when some tasks
	/// have no item yet.
	/// </summary>
	private int themeCount;

	public GameObject BackgroundItem;

	public Transform LastItem;

	public Transform LoadingImgTran;

	public Transform TextTran;

	/// <summary>
	/// Content width last returned by ResetContentWidth; SetCurTaskLoc uses it to keep the scroll
	/// from passing the end.
	/// </summary>
	private float CurContentLength;

	public void Awake()
	{
		Init();
	}

	public void Init()
	{
		Show();
	}

	public void Show()
	{
		for (var i = 0; i < LocationBgItemList.Count; i++)
		{
			LocationBgItemList[i].InitBg(i);
			// Copied into a per-iteration local because a for-loop variable is shared by all
			// closures; this way item 3's listener sets 2003, not the final count.
			var style = 2000 + i;
			LocationBgItemList[i].mapBtn.onClick.AddListener(() => { ClickWorldmapItem(style); });
		}
	}

	private void UpdateLastItem()
	{
		bool isCompleted = WorldmapManager.Instance.CheckResourceAllLoaded();
		// Keeps the trailing item after any items appended since; it shows the loading image until
		// every resource is loaded, then the text.
		LastItem.SetAsLastSibling();
		LoadingImgTran.gameObject.SetActive(!isCompleted);
		TextTran.gameObject.SetActive(isCompleted);
	}

	public void ClickWorldmapItem(int style)
	{
		Debug.Log(style);
		CommonSetting.Instance.Background = style;
		AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.BackgroundSelect, CommonSetting.Instance.Background);
		Refresh();
	}

	public void Refresh()
	{
		AddNewThemeItem();
		SetSelectbackground();
		UpdateLastItem();
		RefreshCurTask();
	}

	public void SetSelectbackground()
	{
		var isSelect = false;
		if (CommonSetting.Instance.Background >= 2000)
		{
			// Decodes the style back to a theme index, for example 2005 % 1000 = 5; LocationTaskId
			// then maps it to an item position, and the marker shows only if that position exists.
			var themeIndex = CommonSetting.Instance.Background % 1000;
			if (WorldmapManager.Instance.CheckThemeResource(themeIndex))
			{
				var taskIndex = WorldmapManager.Instance.LocationTaskId[themeIndex];

				if (LocationBgItemList.Count > taskIndex)
				{
					SelectImage.gameObject.SetActive(true);
					SelectImage.transform.SetParent(LocationBgItemList[taskIndex].transform);
					SelectImage.transform.localPosition = Vector3.zero;
					// As the first sibling, the marker is drawn behind the item's own content.
					SelectImage.transform.SetAsFirstSibling();
					if (Assets.Scripts.Component.Page.NewGamePage.Instance != null)
						Assets.Scripts.Component.Page.NewGamePage.Instance.RefreshBackground();
					isSelect = true;
				}
			}
		}

		if (!isSelect) SelectImage.gameObject.SetActive(false);
	}

	public void AddNewThemeItem()
	{
		Debug.Log("TaskItemList.Count: " + WorldmapManager.Instance.TaskItemList.Count);
		themeCount = WorldmapManager.Instance.TaskItemList.Count;
		// Only tasks without an item get one, so repeated calls do not duplicate them and a task
		// skipped while its theme was missing gets its item once the theme is loaded.
		for (var taskIndex = 0; taskIndex < WorldmapManager.Instance.TaskItemList.Count; taskIndex++)
		{
			var taskItem = WorldmapManager.Instance.TaskItemList[taskIndex];
			var themeIndex = taskItem.LocationIndex;
			if (WorldmapManager.Instance.CheckThemeResource(themeIndex) && !LocationBgItemList.Exists(existing => existing.TaskIndex == taskItem.TaskIndex))
			{
				var item = Instantiate(BackgroundItem, ContentRect).transform.GetComponent<WorldmapItem>();
				LocationBgItemList.Add(item);
				item.InitBg(taskItem.TaskIndex);

				// The item is initialised with the task index, but its click uses the location
				// index, matching the style encoding decoded in SetSelectbackground.
				item.mapBtn.onClick.AddListener(() => { ClickWorldmapItem(2000 + themeIndex); });
			}
		}
		CurContentLength = ResetContentWidth();
	}

	public void RefreshCurTask()
	{
		Debug.Log("LocationBgItemList Count: " + LocationBgItemList.Count);
		for (var i = 0; i < LocationBgItemList.Count; i++)
		{
			LocationBgItemList[i].Refresh();
		}
	}

	public float ResetContentWidth()
	{
		float w;
		if (DeviceChange.orientation <= 2)
		{
			// Room for themeCount + 1 cells is reserved: portrait uses two rows, so 5 themes give
			// (5+2)/2 = 3 columns, or 3*320+50 = 1010; landscape uses one row, giving 6*320+50 =
			// 1970.
			var themeRaw = (themeCount + 2) / 2;
			w = themeRaw * 320 + 50;
			ContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		}
		else
		{
			var themeRaw = themeCount + 1;
			w = themeRaw * 320 + 50;
			ContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, w);
		}

		return w;
	}

	public void SetCurTaskLoc()
	{
		float x = 0;
		var curTaskIndex = PlayerData.Instance.CurTaskIndex;
		Debug.Log("curTaskIndex" + curTaskIndex);
		float ratio;
		if (DeviceChange.orientation <= 2)
		{
			// Centres the current task's column and clamps it between 0 and the visible width
			// minus the content length; for example, task 4 is column 2, so x = 360-(640+174) =
			// -454.
			ratio = Screen.height * 720f / Screen.width / 1280f;
			x = 360 - (320 * (curTaskIndex / 2) + 174);
			Debug.Log("ratio: " + ratio + " | x: " + x);
			x = Mathf.Min(0, x);
			x = Mathf.Max(x, (720 * ratio) - CurContentLength);
			ContentRect.anchoredPosition = new Vector2(x, 0);
		}
		else
		{
			var padding = 24;
			if (GameHelper.CheckLongScreen())
				padding = 80;
			ratio = Screen.width * 720f / Screen.height / 1280f;
			// For example, with task 2, padding 24 and ratio 1, x = 640-(640+150+24) = -174 before
			// clamping.
			x = (640 * ratio) - (320 * curTaskIndex + 150 + padding);
			Debug.Log("ratio: " + ratio + " | x: " + x);
			x = Mathf.Min(0, x);
			x = Mathf.Max(x, (1280 * ratio) - CurContentLength);
			ContentRect.anchoredPosition = new Vector2(x, 0);
		}
	}


	void SetNotice()
	{
	}

	public void OnScreenChange(bool vertical)
	{
		ContentGridLayout.constraintCount = vertical ? 2 : 1;
		// The width must be recomputed before SetCurTaskLoc, because it clamps against
		// CurContentLength.
		CurContentLength = ResetContentWidth();
		SetCurTaskLoc();
		if (DeviceChange.orientation > 2)
		{
			if (GameHelper.CheckLongScreen())
			{
				// The 80 left padding matches the padding SetCurTaskLoc uses on long screens;
				// other landscape screens keep the existing padding.
				ContentGridLayout.padding = new RectOffset(80, 24, 30, 50);
			}
		}
		else
		{
			ContentGridLayout.padding = new RectOffset(24, 24, 30, 50);
		}
	}
}
