/*
 * Plays a game-over effect that scatters 52 cards one by one to random points on a fixed
 * design-size screen and then lets each card pulse. StartEffect runs the scatter only when
 * InitCards holds at least 52 cards. Update counts AnimationTime down and calls EndEffect three
 * seconds after the last card is launched. EndEffect hides the cards and their container and
 * resets NewGamePage's animation transform.
 */
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 扑克下落动画
/// </summary>
public class CardsFallAnimation : GameOverAnimation
{
    public GameObject AreaGameObject1;
    public GameObject AreaGameObject2;
    public GameObject AreaGameObject3;
    public GameObject AreaGameObject4;
    public GameObject AreaGameObject5;
    public float R = 90;
    public float Angle = 360 / 13;

    void Start()
    {
    }

    public override void StartEffect()
    {
        base.StartEffect();
        if (InitCards.Count < 52) return;
        StartFallEffect();
    }

    public override void EndEffect()
    {
        for (int i = 0; i < InitCards.Count; i++)
        {
            InitCards[i].gameObject.SetActive(false);
        }

        if (AreaGameObject1 != null) { AreaGameObject1.SetActive(false); }
        if (AreaGameObject2 != null) { AreaGameObject2.SetActive(false); }
        if (AreaGameObject3 != null) { AreaGameObject3.SetActive(false); }
        if (AreaGameObject4 != null) { AreaGameObject4.SetActive(false); }
        if (AreaGameObject5 != null) { AreaGameObject5.SetActive(false); }
        NewGamePage.Instance.AnimationTransform.localPosition = Vector3.zero;
        NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
        NewGamePage.Instance.AnimationTransform.localRotation = Quaternion.Euler(0, 0, 0);

        base.EndEffect();
    }

    public override void DestroyGameObject()
    { 
        //销毁
        if (AreaGameObject1 != null) { Destroy(AreaGameObject1); }
        if (AreaGameObject2 != null) { Destroy(AreaGameObject2); }
        if (AreaGameObject3 != null) { Destroy(AreaGameObject3); }
        if (AreaGameObject4 != null) { Destroy(AreaGameObject4); }
        if (AreaGameObject5 != null) { Destroy(AreaGameObject5); }
        Destroy(this);
    }
    /// <summary>
    /// Drops the cards to random places on the screen, then pulses them.
    /// </summary>
    void StartFallEffect()
    {

        if (NewGamePage.Instance == null) return;
        float curAngle = Random.Range(0, 360);
        // A copy of the storage transform's object becomes the cards' container under the page's
        // animation transform.
        AreaGameObject1 = Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject1.transform.SetParent(NewGamePage.Instance.AnimationTransform);

        RectTransform RTrans1 = AreaGameObject1.GetComponent<RectTransform>();
        RTrans1.localPosition = Vector3.zero;
        RTrans1.localScale = Vector3.one;

        //初始位置        
        R = 90;
        float scaleTime = 0.05f;
        float gapTimeIndex = 0.05f;
        float animationTime = 0;
        // The area is 720 by 1280 when DeviceChange.orientation is 2 or less and 1280 by 720
        // otherwise, kept 50 units from each edge; in portrait x falls in -310..310 and y in
        // -590..590.
        Vector2 screenSize = DeviceChange.orientation <= 2 ? new Vector2(720f, 1280f) : new Vector2(1280f, 720f);
        Debug.Log(DeviceChange.orientation + "," + screenSize.ToString());
        for (int i = 0; i < 52; i++)
        {
            InitCards[i].mTransform.SetParent(RTrans1);
            // Moving each card to the first sibling draws later cards behind earlier ones.
            InitCards[i].mTransform.SetAsFirstSibling();
            Vector3 endPos = new Vector3(Random.Range(-screenSize.x * 0.5f + 50, screenSize.x * 0.5f - 50), Random.Range(-screenSize.y * 0.5f + 50, screenSize.y * 0.5f - 50), 0);
            // Cards launch 0.05 seconds apart, the first at 0.05 and the last at 2.6.
            animationTime = gapTimeIndex * (i + 1);
            InitCards[i].MoveTo(endPos, -1000, scaleTime, animationTime, false, -1);
            int index=i;
            // This z-scale tween serves as a timer. Once the card's delay plus scaleTime has
            // passed, its completion gives that card random pulse settings, with MinScale no
            // larger than MaxScale.
            InitCards[i].mTransform.DOScaleZ(1f, scaleTime).SetDelay(animationTime).OnComplete(() =>
            {
                InitCards[index].CardScaleEff.ScaleSpeed = Random.Range(0.5f, 0.8f);
                InitCards[index].CardScaleEff.MaxScale = Random.Range(0.8f, 1.2f);
                InitCards[index].CardScaleEff.MaxScale = Random.Range(0.8f, 1.2f);
                InitCards[index].CardScaleEff.MinScale = Random.Range(0.6f, InitCards[index].CardScaleEff.MaxScale);
            });

            InitCards[i].CardScaleEff.enabled = true;
            curAngle += Angle;
        }

        // The same timer trick on the animation transform: after the last launch delay, IsEnable
        // is set on every card's effect.
        NewGamePage.Instance.AnimationTransform.DOScaleZ(1f, animationTime).OnComplete(() =>
        {
           
                for (int i = 0; i < InitCards.Count; i++)
                {
                InitCards[i].CardScaleEff.IsEnable = true;
                }

        });

        StartDelayEffect = true;
        // For 52 cards this is 2.6 + 3 = 5.6 seconds.
        AnimationTime = animationTime + 3;
    }


    /// <summary>
    /// The flag is cleared when the countdown passes zero, so EndEffect runs only once.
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
