/*
 * Lets the player pick a classic background from a grid and marks the current one. ClickBackground
 * stores the index in CommonSetting.Background, tracks the choice and calls Refresh. Refresh shows
 * the SelectImage on the matching BackgroundList entry for values below 1000 and hides it
 * otherwise, and only in the first case asks NewGamePage to redraw the background. OnScreenChange
 * adapts the grid to screen direction.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;

public class ClassicBackgroundSubpanel : MonoBehaviour
{
	public RectTransform SelectImage;

	public List<GameObject> BackgroundList;

	public GridLayoutGroup ContentGridLayout;

	public RectTransform ContentRect;

	public void Init()
	{
		Refresh();
	}

	public void ClickBackground(int style)
	{
		CommonSetting.Instance.Background = style;
		AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.BackgroundSelect, style);
		Refresh();
	}

	public void Refresh()
	{
		// Values of 1000 or more have no entry in BackgroundList, so the marker is hidden instead
		// of indexing; for example 1003 hides it, while 2 moves it onto BackgroundList[2].
		if (CommonSetting.Instance.Background < 1000)
		{
			// The marker must be reactivated here because an earlier Refresh with a value of 1000
			// or more may have hidden it.
			SelectImage.gameObject.SetActive(true);
			SelectImage.transform.SetParent(BackgroundList[CommonSetting.Instance.Background].transform);
			SelectImage.transform.localPosition = Vector3.zero;
			SelectImage.SetAsFirstSibling();
			// NewGamePage is not asked to redraw the background in the hidden-marker branch.
			if (NewGamePage.Instance != null)
			{
				NewGamePage.Instance.RefreshBackground();
			}
		}
		else
		{
			SelectImage.gameObject.SetActive(false);
		}
	}

	public void OnScreenChange(bool vertical)
	{
		ContentGridLayout.constraintCount = (vertical ? 2 : 1);
		// Vertical uses a 2270-wide content area with two constrained rows or columns; horizontal
		// uses 4500 with one.
		ContentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, vertical ? 2270 : 4500);
		// Orientation values above 2 are horizontal; long screens there get an 80 left inset.
		if (DeviceChange.orientation > 2)
		{
			if (GameHelper.CheckLongScreen())
			{
				ContentGridLayout.padding = new RectOffset(80, 24, 10, 24);
			}
		}
		else
		{
			ContentGridLayout.padding = new RectOffset(24, 24, 10, 24);
		}
	}
}
