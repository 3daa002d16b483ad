/*
 * Base for game-over effects. Init moves every card from the page's collection piles into
 * InitCards, in reverse pile order, and empties each pile. EndEffect calls WinGame only once. A
 * mouse press ends the effect early, and 12 seconds after the end DestroyGameObject runs.
 */
using DG.Tweening;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

public class GameOverAnimation : MonoBehaviour
{
	public List<PokerCard> InitCards;

	public float AnimationTime;

	public bool StartDelayEffect;

	private bool effectEnd;

	private bool gameover;

	private float destroyDelay = 12f;

	public virtual void Init()
	{
		if (InitCards != null)
		{
			InitCards.Clear();
		}
		InitCards = new List<PokerCard>(52);
		for (int i = 0; i < NewGamePage.Instance.CollectionCardsTotalList.Count; i++)
		{
			List<PokerCard> list = NewGamePage.Instance.CollectionCardsTotalList[i];
			for (int j = list.Count - 1; j >= 0; j--)
			{
				InitCards.Add(list[j]);
			}
			list.Clear();
		}
	}

	public virtual void StartEffect()
	{
		Init();
	}

	public virtual void DestroyGameObject()
	{
	}

	public virtual void EndEffect()
	{
		if (!effectEnd)
		{
			effectEnd = true;
			NewGamePage.Instance.WinGame();
		}
	}

	public virtual void Update()
	{
		if (!gameover && Input.GetMouseButton(0))
		{
			gameover = true;
			EndEffect();
		}
		if (effectEnd)
		{
			destroyDelay -= Time.deltaTime;
			if (destroyDelay < 0f)
			{
				DestroyGameObject();
			}
		}
	}
}
