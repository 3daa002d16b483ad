using DG.Tweening;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using UnityEngine;

/// <summary>
/// Win animation that lays the 52 gathered cards into two fans of 26, spins the shared parent, then
/// slides the fans off to opposite sides.
/// </summary>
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
		// The layout indexes InitCards up to 51, so with fewer than 52 cards nothing is animated
		// and nothing calls EndEffect from the timer.
		bool flag = InitCards.Count < 52;
		if (flag)
		{
			return;
		}
		Start4CricleEffect();
	}

	public override void EndEffect()
	{
		for (int i = 0; i < InitCards.Count; i++)
		{
			InitCards[i].gameObject.SetActive(false);
		}
		bool flag = AreaGameObject1 != null;
		if (flag)
		{
			AreaGameObject1.SetActive(false);
		}
		bool flag2 = AreaGameObject2 != null;
		if (flag2)
		{
			AreaGameObject2.SetActive(false);
		}
		bool flag3 = AreaGameObject3 != null;
		if (flag3)
		{
			AreaGameObject3.SetActive(false);
		}
		bool flag4 = AreaGameObject4 != null;
		if (flag4)
		{
			AreaGameObject4.SetActive(false);
		}
		bool flag5 = AreaGameObject5 != null;
		if (flag5)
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
		bool flag = AreaGameObject1 != null;
		if (flag)
		{
			Object.Destroy(AreaGameObject1);
		}
		bool flag2 = AreaGameObject2 != null;
		if (flag2)
		{
			Object.Destroy(AreaGameObject2);
		}
		bool flag3 = AreaGameObject3 != null;
		if (flag3)
		{
			Object.Destroy(AreaGameObject3);
		}
		bool flag4 = AreaGameObject4 != null;
		if (flag4)
		{
			Object.Destroy(AreaGameObject4);
		}
		bool flag5 = AreaGameObject5 != null;
		if (flag5)
		{
			Object.Destroy(AreaGameObject5);
		}
		Object.Destroy(this);
	}

	private void Start4CricleEffect()
	{
		bool flag = NewGamePage.Instance == null;
		if (!flag)
		{
			// Each fan starts at a random angle; consecutive cards step by Angle degrees, e.g. 13
			// cards at 27 span 324 degrees.
			float angle = Random.Range(0, 360);
			AreaGameObject1 = Object.Instantiate<GameObject>(NewGamePage.Instance.SelectListStorageTransform.gameObject);
			AreaGameObject1.transform.SetParent(NewGamePage.Instance.AnimationTransform);
			RectTransform component = AreaGameObject1.GetComponent<RectTransform>();
			component.localPosition = Vector3.zero;
			component.localScale = Vector3.one;
			// R is reset here because a previous run leaves it at 200 from the outer ring.
			R = 90f;
			float time = 0.1f;
			float md = 0.08f;
			float num = 0f;
			for (int i = 0; i < 26; i++)
			{
				// Cards 13 to 25 form a second, wider ring at radius 200 with its own random
				// starting angle.
				bool flag2 = i == 13;
				if (flag2)
				{
					angle = Random.Range(0, 360);
					R = 200f;
				}
				// Polar to local position: radius R around a centre 230 units above the middle,
				// angle converted from degrees to radians.
				Vector3 vector = new Vector3(R * Mathf.Cos(angle * 3.1415927f / 180f), 230f + R * Mathf.Sin(angle * 3.1415927f / 180f), 0f);
				InitCards[i].MoveTo(vector, -1000, time, md * i + md);
				// num ends as the delay of the last card, 0.08 * 52 = 4.16 seconds, and times the
				// spin and slide-out that follow.
				num = md * (float)(i + 1);
				int local_index = i;
				InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(angle + 90f, Vector3.forward), time).SetDelay(num).OnStart(delegate
				{
					// Reparenting only when the card's rotation starts keeps it out of the
					// spinning container until its turn.
					InitCards[local_index].mTransform.SetParent(component);
				});
				angle += Angle;
			}
			R = 90f;
			angle = Random.Range(0, 100);
			AreaGameObject2 = Object.Instantiate<GameObject>(NewGamePage.Instance.SelectListStorageTransform.gameObject);
			AreaGameObject2.transform.SetParent(NewGamePage.Instance.AnimationTransform);
			RectTransform component2 = AreaGameObject2.GetComponent<RectTransform>();
			component2.localPosition = Vector3.zero;
			component2.localScale = Vector3.one;
			// Second fan mirrors the first with its centre 230 units below the middle.
			for (int j = 26; j < 52; j++)
			{
				bool flag3 = j == 39;
				if (flag3)
				{
					angle = Random.Range(0, 360);
					R = 200f;
				}
				Vector3 vector2 = new Vector3(R * Mathf.Cos(angle * 3.1415927f / 180f), -230f + R * Mathf.Sin(angle * 3.1415927f / 180f), 0f);
				InitCards[j].MoveTo(vector2, -1000, time, md * j + md);
				num = md * (float)(j + 1);
				int local_index = j;
				InitCards[j].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(angle + 90f, Vector3.forward), time).SetDelay(num).OnStart(delegate
				{
					InitCards[local_index].mTransform.SetParent(component2);
				});
				angle += Angle;
			}
			// The spin of 1080 to 1440 degrees begins after the last card is placed and lasts 2.5
			// seconds.
			NewGamePage.Instance.AnimationTransform.DOLocalRotate(new Vector3(0f, 0f, Random.Range(1080, 1440)), 2.5f, RotateMode.FastBeyond360).SetDelay(num).SetEase(Ease.InOutQuint);
			component.DOLocalMove(new Vector3(-1500f, component.localPosition.y, 0f), 0.5f).SetDelay(num + 2.6f);
			// Both slides reuse the first fan's y, which is 0 since both containers were placed at
			// the origin.
			component2.DOLocalMove(new Vector3(1500f, component.localPosition.y, 0f), 0.5f).SetDelay(num + 2.6f);
			StartDelayEffect = true;
			// Finishes 3.2 seconds after the last card: 2.6 seconds' wait plus the 0.5-second
			// slide, with a little spare.
			AnimationTime = num + 3.2f;
		}
	}

	public override void Update()
	{
		bool startDelayEffect = StartDelayEffect;
		if (startDelayEffect)
		{
			AnimationTime -= Time.deltaTime;
			bool flag = AnimationTime < 0f;
			if (flag)
			{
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
