/*
 * Shows the player's lifetime statistics separately for one-card and three-card draw games, and
 * offers a confirmed reset of those statistics. Show fills the texts through Refresh, registers
 * the back-key handler and subscribes to orientation changes. OnClick routes the panel's buttons
 * by index, with 1 opening a confirmation box, 2 wiping and saving PlayerData then refreshing, and
 * 3 dismissing the box. Hide and OnDestroy both release the "StatisticsPanel" back-key
 * registration.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StatisticsPanel : SettingPanelBase
{
	/// <summary>
	/// Set in Awake, so it points to the most recently awakened instance.
	/// </summary>
	public static StatisticsPanel Instance;

	public Text WonText1;

	public Text LostText1;

	public Text ShortWinTimeText1;

	public Text FewWinMoveText1;

	public Text HighStandardScoreText1;

	public Text HighVegasScoreText1;

	public Text LongWinStreakText1;

	public Text WonText3;

	public Text LostText3;

	public Text ShortWinTimeText3;

	public Text FewWinMoveText3;

	public Text HighStandardScoreText3;

	public Text HighVegasScoreText3;

	public Text LongWinStreakText3;

	public GameObject MessagePanelMask;

	public Transform MessagePanelTransform;

	private void Awake()
	{
		Instance = this;
	}

	public void Show()
	{
		base.gameObject.SetActive(false);
		Refresh();
		BackKeyManager.Init.ReceiveDelegateArgsFunc("StatisticsPanel", BackKeyPressed, false, 1f);
		// The reset confirmation box always starts closed when the panel opens.
		MessagePanelTransform.gameObject.SetActive(false);
		MessagePanelMask.SetActive(false);
		firstshow = true;
		DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
		DeviceChangeOnOnOrientationChange();
	}

	private void Refresh()
	{
		// Losses are derived as games played minus games won rather than stored.
		int oneCardLost = PlayerData.Instance.OneCardPlayCounts - PlayerData.Instance.OneCardWonCounts;
		// A game still in progress in one-card draw mode is already counted as played, so it is
		// taken out of the losses. Example: 10 played, 4 won, one-card game running gives 10 − 4 −
		// 1 = 5 lost and a win rate of 4 / 9 ≈ 44%.
		if (GameData.Instance.state == GameState.Playing && GameData.Instance.StartGameDrawStatue == 1)
		{
			oneCardLost = PlayerData.Instance.OneCardPlayCounts - PlayerData.Instance.OneCardWonCounts - 1;
		}
		// Clamping keeps the displayed losses at 0 when won equals played and a game is running,
		// which would otherwise give −1.
		if (oneCardLost < 0)
		{
			oneCardLost = 0;
		}
		// Play count is raised to at least the win count in PlayerData itself; this method does
		// not save it.
		if (PlayerData.Instance.OneCardPlayCounts < PlayerData.Instance.OneCardWonCounts)
		{
			PlayerData.Instance.OneCardPlayCounts = PlayerData.Instance.OneCardWonCounts;
		}
		// With no wins and no losses the denominator would be zero, so only the plain win count is
		// shown; "F0" rounds the percentage to a whole number.
		if (PlayerData.Instance.OneCardWonCounts + oneCardLost != 0)
		{
			WonText1.text = string.Format("{0} ({1}%)", PlayerData.Instance.OneCardWonCounts.ToString(), ((float)PlayerData.Instance.OneCardWonCounts / (PlayerData.Instance.OneCardWonCounts + oneCardLost) * 100f).ToString("F0"));
		}
		else
		{
			WonText1.text = PlayerData.Instance.OneCardWonCounts.ToString();
		}
		LostText1.text = oneCardLost.ToString();
		ShortWinTimeText1.text = GameHelper.CalculateTime(PlayerData.Instance.OneCardBestTime, false);
		FewWinMoveText1.text = PlayerData.Instance.OneCardBestStep.ToString();
		HighStandardScoreText1.text = PlayerData.Instance.OneCardStandardHighScore.ToString();
		HighVegasScoreText1.text = PlayerData.Instance.OneCardVegasHighScore.ToString();
		LongWinStreakText1.text = PlayerData.Instance.OneCardWinStreak.ToString();
		// Same derivation as the one-card block, using draw mode 3 to detect a running three-card
		// game.
		int threeCardsLost = PlayerData.Instance.ThreeCardsPlayCounts - PlayerData.Instance.ThreeCardsWonCounts;
		if (GameData.Instance.state == GameState.Playing && GameData.Instance.StartGameDrawStatue == 3)
		{
			threeCardsLost = PlayerData.Instance.ThreeCardsPlayCounts - PlayerData.Instance.ThreeCardsWonCounts - 1;
		}
		if (threeCardsLost < 0)
		{
			threeCardsLost = 0;
		}
		if (PlayerData.Instance.ThreeCardsPlayCounts < PlayerData.Instance.ThreeCardsWonCounts)
		{
			PlayerData.Instance.ThreeCardsPlayCounts = PlayerData.Instance.ThreeCardsWonCounts;
		}
		if (PlayerData.Instance.ThreeCardsWonCounts + threeCardsLost != 0)
		{
			WonText3.text = string.Format("{0} ({1}%)", PlayerData.Instance.ThreeCardsWonCounts.ToString(), ((float)PlayerData.Instance.ThreeCardsWonCounts / (PlayerData.Instance.ThreeCardsWonCounts + threeCardsLost) * 100f).ToString("F0"));
		}
		else
		{
			WonText3.text = PlayerData.Instance.ThreeCardsWonCounts.ToString();
		}
		LostText3.text = threeCardsLost.ToString();
		ShortWinTimeText3.text = GameHelper.CalculateTime(PlayerData.Instance.ThreeCardBestTime, false);
		FewWinMoveText3.text = PlayerData.Instance.ThreeCardBestStep.ToString();
		HighStandardScoreText3.text = PlayerData.Instance.ThreeCardsStandardHighScore.ToString();
		HighVegasScoreText3.text = PlayerData.Instance.ThreeCardsVegasHighScore.ToString();
		LongWinStreakText3.text = PlayerData.Instance.ThreeCardWinStreak.ToString();
	}

	private bool BackKeyPressed(string args)
	{
		Hide();
		return false;
	}

	public override void Hide()
	{
		BackKeyManager.Init.RescindDelegate("StatisticsPanel");
		base.Hide();
	}

	private void OnDestroy()
	{
		BackKeyManager.Init.RescindDelegate("StatisticsPanel");
	}

	public void OnClick(int index)
	{
		if (GameRoot.Instance != null)
		{
			GameRoot.Instance.PlayOneShot("button_click");
		}
		switch (index)
		{
		// 0 goes back, 1 opens the confirmation box, 2 confirms the reset, 3 cancels it; other
		// values only play the click sound.
		case 0:
			OnClickBack();
			break;
		case 1:
			MessagePanelMask.SetActive(true);
			// The box starts at zero scale and grows to full size in 0.3 seconds; SetUpdate(true)
			// keeps the tween running while Time.timeScale is zero.
			MessagePanelTransform.localScale = Vector3.zero;
			MessagePanelTransform.gameObject.SetActive(true);
			MessagePanelTransform.DOScale(1f, 0.3f).SetUpdate(true);
			break;
		case 2:
			MessagePanelMask.SetActive(false);
			MessagePanelTransform.gameObject.SetActive(false);
			// The reset is saved right away and the texts redrawn so the panel reflects the
			// cleared data.
			PlayerData.Instance.ResetData();
			PlayerData.Instance.Save();
			Refresh();
			break;
		case 3:
			MessagePanelMask.SetActive(false);
			MessagePanelTransform.gameObject.SetActive(false);
			break;
		}
	}
}
