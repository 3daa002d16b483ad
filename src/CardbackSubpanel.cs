/*
 * Lets the player pick a card back from a grid of choices and marks the current pick. A click
 * stores the chosen index in CommonSetting, logs a tracking event and runs Refresh. Refresh moves
 * the shared SelectImage under the chosen entry of BackgroundList and asks NewGamePage, if it
 * exists, to redraw the card backs. OnScreenChange lays the grid out again for vertical or
 * horizontal screens.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

public class CardbackSubpanel : MonoBehaviour
{
	public RectTransform SelectImage;

	public List<GameObject> BackgroundList;

	public GridLayoutGroup ContentGridLayout;

	public RectTransform ContentRect;

	public void Init()
	{
		Refresh();
	}

	/// <summary>
	/// Receives the index of the clicked entry, which must be a valid index into BackgroundList
	/// because Refresh uses it directly.
	/// </summary>
	public void ClickCardbackItem(int style)
	{
		Debug.Log("Click ClickCardbackItem" + style);
		CommonSetting.Instance.CardBack = style;
		AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.CardbackSelect, style);
		Refresh();
	}

	public void Refresh()
	{
		// One marker object is shared by every item, so reparenting it is enough to move the
		// highlight; the zero local position centres it and first sibling draws it behind the
		// item's own children.
		SelectImage.transform.SetParent(BackgroundList[CommonSetting.Instance.CardBack].transform);
		SelectImage.transform.localPosition = Vector3.zero;
		SelectImage.SetAsFirstSibling();
		if (NewGamePage.Instance != null)
		{
			NewGamePage.Instance.RefreshCardBack();
		}
	}

	public void OnScreenChange(bool vertical)
	{
		// Vertical screens use two constrained rows or columns over a 2280-wide content area, and
		// horizontal screens use one over 4400.
		ContentGridLayout.constraintCount = (vertical ? 2 : 1);
		ContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, vertical ? 2280 : 4400);
		// Orientation values above 2 are the horizontal case; there the wider left inset of 80 is
		// applied only on long screens.
		if (DeviceChange.orientation > 2)
		{
			if (GameHelper.CheckLongScreen())
			{
				ContentGridLayout.padding = new RectOffset(80, 24, 24, 0);
			}
		}
		else
		{
			ContentGridLayout.padding = new RectOffset(24, 24, 24, 0);
		}
	}
}
