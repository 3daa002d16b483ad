/*
 * Game-over effect that deals the gathered cards into four rings and then spins them away. Cards
 * 0–25 go to a ring of radius 90 and then a ring of radius 200 centred on (0, 230), and cards
 * 26–51 do the same around (0, -230). Each card moves into place, then turns to lie along its ring
 * and is reparented under one of two cloned containers. When the last card has landed, the whole
 * animation transform spins, and the two containers slide off to the left and right. Update counts
 * down AnimationTime and then calls EndEffect, which hides everything and resets the animation
 * transform.
 */
using DG.Tweening;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

public class FourCircleAnimation : GameOverAnimation
{
	public GameObject AreaGameObject1;

	public GameObject AreaGameObject2;

	public GameObject AreaGameObject3;

	public GameObject AreaGameObject4;

	public GameObject AreaGameObject5;

	public float R = 90f;

	public float Angle = 27f;

	private void Start()
	{
	}

	public override void StartEffect()
	{
		base.StartEffect();
		// With fewer than 52 cards no tweens are set up and StartDelayEffect stays false, so only
		// the base class's mouse-press check can end the effect.
		if (InitCards.Count < 52)
		{
			return;
		}
		StartFourCircleEffect();
	}

	public override void EndEffect()
	{
		for (int i = 0; i < InitCards.Count; i++)
		{
			InitCards[i].gameObject.SetActive(false);
		}
		if (AreaGameObject1 != null)
		{
			AreaGameObject1.SetActive(false);
		}
		if (AreaGameObject2 != null)
		{
			AreaGameObject2.SetActive(false);
		}
		if (AreaGameObject3 != null)
		{
			AreaGameObject3.SetActive(false);
		}
		if (AreaGameObject4 != null)
		{
			AreaGameObject4.SetActive(false);
		}
		if (AreaGameObject5 != null)
		{
			AreaGameObject5.SetActive(false);
		}
		NewGamePage.Instance.AnimationTransform.localPosition = Vector3.zero;
		NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
		NewGamePage.Instance.AnimationTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		base.EndEffect();
	}

	public override void DestroyGameObject()
	{
		if (AreaGameObject1 != null)
		{
			Object.Destroy(AreaGameObject1);
		}
		if (AreaGameObject2 != null)
		{
			Object.Destroy(AreaGameObject2);
		}
		if (AreaGameObject3 != null)
		{
			Object.Destroy(AreaGameObject3);
		}
		if (AreaGameObject4 != null)
		{
			Object.Destroy(AreaGameObject4);
		}
		if (AreaGameObject5 != null)
		{
			Object.Destroy(AreaGameObject5);
		}
		Object.Destroy(this);
	}

	private void StartFourCircleEffect()
	{
		if (NewGamePage.Instance != null)
		{
			// The integer overload excludes the maximum, so this gives a whole-degree start angle
			// from 0 to 359.
			float angle = Random.Range(0, 360);
			AreaGameObject1 = Object.Instantiate<GameObject>(NewGamePage.Instance.SelectListStorageTransform.gameObject);
			AreaGameObject1.transform.SetParent(NewGamePage.Instance.AnimationTransform);
			RectTransform firstFan = AreaGameObject1.GetComponent<RectTransform>();
			firstFan.localPosition = Vector3.zero;
			firstFan.localScale = Vector3.one;
			R = 90f;
			float time = 0.1f;
			float cardDelay = 0.08f;
			float lastDelay = 0f;
			for (int i = 0; i < 26; i++)
			{
				// Card 13 starts the outer ring at a new random angle, and the 13 cards before it
				// cover 13 × 27 = 351 degrees of the inner ring.
				if (i == 13)
				{
					angle = Random.Range(0, 360);
					R = 200f;
				}
				// For example, angle 0 with R 90 puts the card at (90, 230).
				Vector3 position = new Vector3(R * Mathf.Cos(angle * Mathf.PI / 180f), 230f + R * Mathf.Sin(angle * Mathf.PI / 180f), 0f);
				InitCards[i].MoveTo(position, -1000, time, cardDelay * i + cardDelay);
				// lastDelay ends as the delay of the last card, 0.08 * 52 = 4.16 seconds, and times the
				// spin and slide-out that follow.
				lastDelay = cardDelay * (i + 1);
				int index = i;
				// Adding 90 degrees turns the card along the ring, and it starts on the same delay
				// as its move.
				InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(angle + 90f, Vector3.forward), time).SetDelay(lastDelay).OnStart(delegate
				{
					// Once the card is parented to the container, the later spin and slide-out
					// carry it along.
					InitCards[index].mTransform.SetParent(firstFan);
				});
				angle += Angle;
			}
			R = 90f;
			angle = Random.Range(0, 100);
			AreaGameObject2 = Object.Instantiate<GameObject>(NewGamePage.Instance.SelectListStorageTransform.gameObject);
			AreaGameObject2.transform.SetParent(NewGamePage.Instance.AnimationTransform);
			RectTransform secondFan = AreaGameObject2.GetComponent<RectTransform>();
			secondFan.localPosition = Vector3.zero;
			secondFan.localScale = Vector3.one;
			for (int j = 26; j < 52; j++)
			{
				if (j == 39)
				{
					angle = Random.Range(0, 360);
					R = 200f;
				}
				Vector3 position = new Vector3(R * Mathf.Cos(angle * Mathf.PI / 180f), -230f + R * Mathf.Sin(angle * Mathf.PI / 180f), 0f);
				InitCards[j].MoveTo(position, -1000, time, cardDelay * j + cardDelay);
				lastDelay = cardDelay * (j + 1);
				int index = j;
				InitCards[j].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(angle + 90f, Vector3.forward), time).SetDelay(lastDelay).OnStart(delegate
				{
					InitCards[index].mTransform.SetParent(secondFan);
				});
				angle += Angle;
			}
			// A spin of 1080 to 1439 degrees is three to four turns, and FastBeyond360 lets the
			// tween go past a full circle.
			NewGamePage.Instance.AnimationTransform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(1080, 1440)), 2.5f, RotateMode.FastBeyond360).SetDelay(lastDelay).SetEase(Ease.InOutQuint);
			// The slide starts 0.1 seconds after the 2.5-second spin ends.
			firstFan.DOLocalMove(new Vector3(-1500f, firstFan.localPosition.y, 0f), 0.5f).SetDelay(lastDelay + 2.6f);
			secondFan.DOLocalMove(new Vector3(1500f, firstFan.localPosition.y, 0f), 0.5f).SetDelay(lastDelay + 2.6f);
			StartDelayEffect = true;
			// Ends at 4.16 + 3.2 = 7.36 seconds, which is 0.1 seconds after the slides finish at
			// 2.6 + 0.5 seconds.
			AnimationTime = lastDelay + 3.2f;
		}
	}

	public override void Update()
	{
		if (StartDelayEffect)
		{
			AnimationTime -= Time.deltaTime;
			if (AnimationTime < 0f)
			{
				// The base EndEffect is guarded, so a click that already ended the effect does not
				// call WinGame a second time.
				EndEffect();
				StartDelayEffect = false;
			}
		}
		base.Update();
	}

	private void OnDestroy()
	{
	}
}
