/*
 * Lets the player pick a card face style from a grid and highlights the current one.
 * ClickCardfaceItem writes the index to CommonSetting.CardFace, sends a tracking event, then calls
 * Refresh, which parents the shared SelectImage onto the matching CardfaceList entry and tells
 * NewGamePage, when present, to redraw card faces. OnScreenChange switches the grid between a
 * three-wide centred layout and a single left-aligned strip.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

public class CardfaceSubpanel : MonoBehaviour
{
	public RectTransform SelectImage;

	public List<GameObject> CardfaceList;

	public GridLayoutGroup ContentGridLayout;

	public RectTransform ContentRect;

	public void Init()
	{
		Refresh();
	}

	public void ClickCardfaceItem(int style)
	{
		Debug.Log("CardfaceItem Clicked: " + style);
		CommonSetting.Instance.CardFace = style;
		AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.CardfaceSelect, style);
		Refresh();
	}

	/// <summary>
	/// CommonSetting.Instance.CardFace must lie inside CardfaceList, or the indexer throws before
	/// NewGamePage is told anything.
	/// </summary>
	public void Refresh()
	{
		SelectImage.transform.SetParent(CardfaceList[CommonSetting.Instance.CardFace].transform);
		SelectImage.transform.localPosition = Vector3.zero;
		SelectImage.SetAsFirstSibling();
		if (NewGamePage.Instance != null)
		{
			NewGamePage.Instance.RefreshCardFace();
		}
	}

	public void OnScreenChange(bool vertical)
	{
		ContentGridLayout.constraintCount = (vertical ? 3 : 1);
		ContentGridLayout.childAlignment = (vertical ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft);
		// Vertical: anchorMax of (1,1) plus zero offsets stretch the content to fill its parent
		// exactly.
		if (vertical)
		{
			ContentRect.anchorMax = new Vector2(1f, 1f);
			ContentRect.offsetMin = Vector2.zero;
			ContentRect.offsetMax = Vector2.zero;
		}
		else
		{
			// Horizontal: anchorMax.x of 0 collapses the horizontal anchors together, so the width
			// is a fixed 1700 set by the next call rather than following the parent.
			ContentRect.anchorMax = new Vector2(0f, 1f);
			ContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 1700);
		}
		// Orientation values above 2 are horizontal; only long screens there get the 80 left
		// padding, while vertical screens always get an even 50 on every side.
		if (DeviceChange.orientation > 2)
		{
			if (GameHelper.CheckLongScreen())
			{
				ContentGridLayout.padding = new RectOffset(80, 50, 50, 50);
			}
		}
		else
		{
			ContentGridLayout.padding = new RectOffset(50, 50, 50, 50);
		}
	}
}
