/*
 * Plays a game-over effect that lays 52 cards around a circle, spins the circle and then enlarges
 * it. StartEffect needs at least 52 cards in InitCards and moves each card to its slot. It then
 * rotates a cloned container for eight seconds and scales it to 5 over the next second, and that
 * scale tween's completion calls EndEffect. EndEffect completes and hides the cards, hides the
 * container and resets the page's animation transform.
 */
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 扑克旋转动画
/// </summary>
public class CardsRotateAnimation : GameOverAnimation
{
    public GameObject AreaGameObject;
    public float R = 280;
    public float Angle = 7;


    public override void StartEffect()
    {
        base.StartEffect();

        if (InitCards.Count < 52) return;
        //起始角度
        float curAngle = 0;
        AreaGameObject = Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform RTrans = AreaGameObject.GetComponent<RectTransform>();
        RTrans.localPosition = Vector3.zero;
        RTrans.localScale = Vector3.one;
        //静态
        Vector3 startPos;
        float totalAnimationTime = 0.15f;
        float gapTimeIndex =0.08f;
        {
            float animationTime ;
            for (int i = 0; i < 52; i++)
            {
                // Slot i sits at radius R and angle 7·i degrees, so with R = 280 card 0 is at
                // (280, 0) and card 51 at 357 degrees; each card turns by its angle plus 90 to lie
                // along the circle.
                startPos = new Vector3(R *Mathf.Cos(curAngle* Mathf.PI / 180f), R * Mathf.Sin(curAngle * Mathf.PI / 180f), 0);
                animationTime = gapTimeIndex*i;
                InitCards[i].MoveTo(startPos, -1000, totalAnimationTime, animationTime, false, -1);
                int index = i;
                // A card joins the container only when its own tween starts, 0.08 seconds after
                // the previous card's, the last at 4.08 seconds, so later cards join a circle that
                // is already turning.
                InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(curAngle + 90, Vector3.forward), totalAnimationTime).SetDelay(animationTime).OnStart(() =>
                {
                    InitCards[index].mTransform.SetParent(RTrans);
                });
                curAngle += Angle;


            }
        }

        //动态
        float sumAngle = 360 + Random.Range(180, 720);
        // The spin covers 540 to 1079 degrees, and Random.Range(0, 2) picks its sign;
        // FastBeyond360 lets it pass a full turn.
        sumAngle = Random.Range(0, 2)==1? sumAngle: -sumAngle;
        RTrans.DORotate(new Vector3( 0, 0, sumAngle), 8, RotateMode.FastBeyond360).SetEase(Ease.InOutBack);
        RTrans.DOScale(5f, 1).SetEase(Ease.InOutBack).SetDelay(8).OnComplete(()=>
        {
            EndEffect();
        });

    }

    public override void EndEffect()
    {
        for (int i = 0; i < InitCards.Count; i++)
        {
            InitCards[i].gameObject.SetActive(false);
            // DOKill(true) completes each card's tweens before killing them.
            InitCards[i].mTransform.DOKill(true);
        }
        AreaGameObject.gameObject.SetActive(false);
        NewGamePage.Instance.AnimationTransform.localPosition = Vector3.zero;
        NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
        NewGamePage.Instance.AnimationTransform.localRotation = Quaternion.Euler(0, 0, 0);

        base.EndEffect();
    }

    public override void DestroyGameObject()
    { 
        if (AreaGameObject != null) { Destroy(AreaGameObject); }
        Destroy(this);
    }


    /// <summary>
    /// Counts AnimationTime down only while StartDelayEffect is set, and calls EndEffect once it
    /// drops below zero.
    /// </summary>
    public override void Update()
    {
        if (StartDelayEffect)
        {
            AnimationTime -= Time.deltaTime;
            if (AnimationTime < 0)
            {
                EndEffect();
                StartDelayEffect = false;
            }
        }

        base.Update();
    }

    void OnDestroy()
    { 
    }
}
