/*
 * Hosts the style picker with four tabbed subpanels: world map, classic background, card back and
 * card face, at indexes 0 to 3. Show slides the panel up and, on first open only, starts
 * LoadSubpanel, which waits half a second and then instantiates the three non-map subpanels into
 * slots 1 to 3 of StyleSubPanels. Tab clicks swap the active subpanel, refresh its selection
 * marker and restyle the tab buttons. Orientation changes switch the canvas reference resolution
 * and panel height and relay the direction to every subpanel; Hide saves CommonSetting and slides
 * the panel away.
 */
using System;
using System.Collections;
using Assets.Scripts;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StylePanel : MonoBehaviour
{
	public static StylePanel Instance;

	/// <summary>
	/// Index of the visible tab in StyleSubPanels, from 0 to 3, kept across Hide and Show.
	/// </summary>
	private int showStylePanel;

	public GameObject[] StyleSubPanels;

	public GameObject Mask;

	public RectTransform Bg;

	public Image[] SubPanelBtns;

	public Text[] SubPanelBtnTexts;

	public Sprite[] LeftBtn;

	public Sprite[] MidBtn;

	public Sprite[] RightBtn;

	public ClassicBackgroundSubpanel ClassicBgSubpanel;

	public WorldmapSubpanel WorldmapSubpanel;

	public CardfaceSubpanel CardfaceSubpanel;

	public CardbackSubpanel CardbackSubpanel;

	private CanvasScaler UICanvasScaler;

	public RectTransform SubpanelParent;

	public GameObject ClassicBgObject;

	public GameObject CardfaceObject;

	public GameObject CardbackObject;

	/// <summary>
	/// True until the first orientation pass; while true the three loaded subpanels do not exist
	/// yet, so only the world map subpanel is laid out directly.
	/// </summary>
	private bool isFirstOpen = true;

	public void Awake()
	{
		Instance = this;
		isFirstOpen = true;
	}

	public void Start()
	{
	}

	public void ClickStyleSubPanels(int subPanel)
	{
		// The previous tab is hidden before the index changes, so exactly one subpanel stays
		// active.
		StyleSubPanels[showStylePanel].SetActive(false);
		showStylePanel = subPanel;
		StyleSubPanels[showStylePanel].SetActive(true);
		ShowStyleSubPanels(showStylePanel);
		SetTopBtnImg(subPanel);
	}

	public void SetTopBtnImg(int subPanel)
	{
		// All four buttons are first reset to their unselected sprite (index 0) and then only the
		// chosen one gets index 1; for example subPanel 2 leaves buttons 0, 1 and 3 unselected and
		// sets button 2 to MidBtn[1].
		SubPanelBtns[0].sprite = LeftBtn[0];
		SubPanelBtns[1].sprite = MidBtn[0];
		SubPanelBtns[2].sprite = MidBtn[0];
		SubPanelBtns[3].sprite = RightBtn[0];
		switch (subPanel)
		{
		case 0:
			SubPanelBtns[0].sprite = LeftBtn[1];
			break;
		case 1:
			SubPanelBtns[1].sprite = MidBtn[1];
			break;
		case 2:
			SubPanelBtns[2].sprite = MidBtn[1];
			break;
		case 3:
			SubPanelBtns[3].sprite = RightBtn[1];
			break;
		}
		Text[] subPanelBtnTexts = SubPanelBtnTexts;
		foreach (Text text in subPanelBtnTexts)
		{
			text.color = Color.white;
		}
		// The selected tab's label turns black and all the others stay white.
		SubPanelBtnTexts[subPanel].color = Color.black;
	}

	public void ShowStyleSubPanels(int subPanel)
	{
		switch (subPanel)
		{
		case 0:
			WorldmapSubpanel.Refresh();
			break;
		case 1:
			ClassicBgSubpanel.Refresh();
			break;
		case 2:
			CardbackSubpanel.Refresh();
			break;
		case 3:
			CardfaceSubpanel.Refresh();
			break;
		}
	}

	public void Show()
	{
		// Killing the running tween stops an unfinished Hide, whose completion callback would
		// otherwise deactivate the panel just shown.
		Bg.DOKill(false);
		base.gameObject.SetActive(true);
		if (isFirstOpen)
		{
			// On first open the subpanel prefabs are not yet instantiated, so they are loaded
			// after a delay instead of refreshed.
			StartCoroutine(LoadSubpanel());
		}
		else
		{
			ShowStyleSubPanels(showStylePanel);
		}
		DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
		DeviceChangeOnOnOrientationChange();
		// The panel starts below view at −640 and slides to 270 when orientation is 2 or less,
		// otherwise to 160, each half of the panel height set for that orientation.
		Bg.anchoredPosition = new Vector3(0f, -640f, 0f);
		if (DeviceChange.orientation <= 2)
		{
			Bg.DOAnchorPosY(270f, 0.5f, false).OnComplete(delegate
			{
				Bg.anchoredPosition = new Vector3(0f, 270f, 0f);
				// The mask turns on only after the slide finishes, snapping the final position in
				// case the tween stopped short.
				Mask.gameObject.SetActive(true);
			});
		}
		else
		{
			Bg.DOAnchorPosY(160f, 0.5f, false).OnComplete(delegate
			{
				Bg.anchoredPosition = new Vector3(0f, 160f, 0f);
				Mask.gameObject.SetActive(true);
			});
		}
		BackKeyManager.Init.ReceiveDelegateArgsFunc("StylePanel", OnBackKeyPressed, false, 1f);
		SetTopBtnImg(showStylePanel);
	}

	public IEnumerator LoadSubpanel()
	{
		// The delay matches the 0.5-second slide-in of Show before the instantiation work begins.
		yield return new WaitForSeconds(0.5f);
		WorldmapSubpanel.Refresh();
		// Each instantiated copy replaces its array slot and the typed field, so later calls use
		// the new objects rather than the assigned prefabs.
		StyleSubPanels[1] = UnityEngine.Object.Instantiate(ClassicBgObject, SubpanelParent);
		ClassicBgSubpanel = StyleSubPanels[1].GetComponent<ClassicBackgroundSubpanel>();
		StyleSubPanels[2] = UnityEngine.Object.Instantiate(CardbackObject, SubpanelParent);
		CardbackSubpanel = StyleSubPanels[2].GetComponent<CardbackSubpanel>();
		StyleSubPanels[3] = UnityEngine.Object.Instantiate(CardfaceObject, SubpanelParent);
		CardfaceSubpanel = StyleSubPanels[3].GetComponent<CardfaceSubpanel>();
		// This catches up on the layout pass skipped during first open, because the subpanels did
		// not exist when orientation was first applied.
		RefreshSubpanelDirection(DeviceChange.orientation <= 2);
	}

	/// <summary>
	/// Every subpanel field must hold a live component, which on first open is true only after
	/// LoadSubpanel has run.
	/// </summary>
	public void RefreshSubpanelDirection(bool vertical)
	{
		ClassicBgSubpanel.OnScreenChange(vertical);
		WorldmapSubpanel.OnScreenChange(vertical);
		CardfaceSubpanel.OnScreenChange(vertical);
		CardbackSubpanel.OnScreenChange(vertical);
	}

	private bool OnBackKeyPressed(string key)
	{
		Hide();
		return false;
	}

	public void Hide()
	{
		Bg.DOKill(false);
		Mask.gameObject.SetActive(false);
		// Style choices are saved as soon as the panel starts closing.
		CommonSetting.Instance.Save();
		Bg.DOAnchorPosY(-640f, 0.8f, false).OnComplete(delegate
		{
			Bg.anchoredPosition = new Vector3(0f, -640f, 0f);
			// The panel is deactivated only after the 0.8-second slide-out, unless a later Show
			// kills the tween first.
			base.gameObject.SetActive(false);
		});
		BackKeyManager.Init.RescindDelegate("StylePanel");
		DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
	}

	public void DeviceChangeOnOnOrientationChange()
	{
		if (UICanvasScaler == null)
		{
			// The CanvasScaler is fetched lazily on the first orientation pass and cached.
			UICanvasScaler = GetComponent<CanvasScaler>();
		}
		if (DeviceChange.orientation <= 2)
		{
			// Vertical layout uses a 720×1280 reference with a 540-high panel placed at 270;
			// horizontal uses 1280×720 with a 320-high panel at 160.
			UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
			Bg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 540f);
			Bg.anchoredPosition = new Vector2(0f, 270f);
			WorldmapSubpanel.OnScreenChange(true);
			if (!isFirstOpen)
			{
				RefreshSubpanelDirection(true);
			}
		}
		else
		{
			UICanvasScaler.referenceResolution = new Vector2(1280f, 720f);
			Bg.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 320f);
			Bg.anchoredPosition = new Vector2(0f, 160f);
			WorldmapSubpanel.OnScreenChange(false);
			if (!isFirstOpen)
			{
				RefreshSubpanelDirection(false);
			}
		}
		// Cleared after the first pass, so later orientation changes relay the direction to all
		// four subpanels.
		isFirstOpen = false;
	}

	public bool CheckWorldMapSubPanel()
	{
		// True when the world map tab (index 0) is the current one.
		return showStylePanel == 0;
	}

	public void OnDestroy()
	{
		BackKeyManager.Init.RescindDelegate("StylePanel");
	}
}
