/*
 * Plays an end-of-game animation that lays 52 cards out as five rings: three along y = 80 and two
 * lower at y = −71. StartEffect clones SelectListStorageTransform's object five times under
 * NewGamePage.Instance.AnimationTransform to serve as ring containers. It then schedules DOTween
 * moves, rotations and scales for each card, staggered by card index, and reparents each card into
 * its ring when its tween starts. It also sets AnimationTime and StartDelayEffect, which Update
 * counts down to call EndEffect once, after the container zoom and shrink. EndEffect hides the
 * cards and rings, and DestroyGameObject destroys the rings and this component.
 */
using Assets.Scripts.Component.Page;
using DG.Tweening;
using UnityEngine;

public class OlympicAnimation : GameOverAnimation
{
    public GameObject AreaGameObject1;
    public GameObject AreaGameObject2;
    public GameObject AreaGameObject3;
    public GameObject AreaGameObject4;
    public GameObject AreaGameObject5;
    public float R = 100;//半径  
    /// <summary>
    /// Degrees between neighbouring cards in a 10-card ring: 10 × 36 = 360, so the ring closes
    /// exactly. StartEffect sets it back to 36 for the top rings and to 360/11 for the lower rings.
    /// </summary>
    public float Angle = 36;  //两张牌之间的角度差值    

    //圆心角按360算  36是为了算出第一张旋转的角度为0，达到和钟表一样的效果（圆心角和半径都是根据设计图来的）  
    private void Start()
    {

    }
    public override void StartEffect()
    {
        base.StartEffect();
        // Every layout below indexes InitCards 0 to 51, so with fewer than 52 cards nothing is
        // laid out and this method does not arm the countdown.
        if (InitCards.Count < 52)
        {
            return;
        }
        float BaseRotateAngle = 0;//保证第一张牌左上角
        // Angle is reset to 36 because the lower rings change it to 360/11. Without the reset, a
        // second call would space the top rings about 32.7 degrees apart and leave a gap.
        Angle = 36;

        // Each ring gets its own container, placed at the origin of AnimationTransform with unit
        // scale, so the later zoom on AnimationTransform carries all five rings together.
        AreaGameObject1 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject1.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target = AreaGameObject1.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;

        // IntervalTime is the length of each card's tween, and UseDelayTime staggers the starts:
        // card i begins at 0.08 × (i + 1) s. Card 0 therefore starts at 0.08 s and card 51 at 4.16
        // s, finishing by 4.31 s.
        float IntervalTime = 0.15f;
        float UseDelayTime = 0.08f;
        for (int i = 0; i < 10; i++) //初始化牌堆的牌位置   
        {
            // Places the card on a circle around (−202, 80). With R = 100, card 0 at 0 degrees
            // lands at (−102, 80) and card 5 at 180 degrees lands at (−302, 80).
            Vector3 nextPos = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180) - 202, 80 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            // UseDelayTime × i + UseDelayTime equals tmpShowTime, so the move, rotation and scale
            // of a card all start together.
            InitCards[i].MoveTo(nextPos, -1000, IntervalTime, UseDelayTime * i + UseDelayTime, false);
            // A copy of i is needed for each iteration because the OnStart lambda runs later. If
            // it captured the shared loop variable i, it would see i's final value of 10.
            int j = i;
            float tmpShowTime = UseDelayTime * (i + 1);
            // Turns the card about z to its ring angle so it lines up with its slot. The card
            // joins the ring container only when this tween starts, at its staggered time.
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(BaseRotateAngle, Vector3.forward), IntervalTime).SetDelay(tmpShowTime).OnStart(() =>
            {
                InitCards[j].mTransform.SetParent(target);
            });
            InitCards[i].mTransform.DOScale(Vector3.one * 0.5f, IntervalTime).SetDelay(tmpShowTime);
            BaseRotateAngle += Angle;
        }

        BaseRotateAngle = 0;
        AreaGameObject2 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject2.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target2 = AreaGameObject2.GetComponent<RectTransform>();
        target2.localPosition = Vector3.zero;
        target2.localScale = Vector3.one;
        for (int i = 10; i < 20; i++) //初始化牌堆的牌位置   
        {
            float tmpShowTime = UseDelayTime * (i + 1);
            // This is the middle top ring, centred at (0, 80).
            Vector3 nextPos = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180), 80 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].MoveTo(nextPos, -1000, IntervalTime, tmpShowTime, false);
            int j = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(BaseRotateAngle, Vector3.forward), IntervalTime).SetDelay(tmpShowTime).OnStart(() =>
            {
                InitCards[j].mTransform.SetParent(target2);
            });
            InitCards[i].mTransform.DOScale(Vector3.one * 0.5f, IntervalTime).SetDelay(tmpShowTime);
            BaseRotateAngle += Angle;
        }

        BaseRotateAngle = 0;

        AreaGameObject3 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject3.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target3 = AreaGameObject3.GetComponent<RectTransform>();
        target3.localPosition = Vector3.zero;
        target3.localScale = Vector3.one;
        for (int i = 20; i < 30; i++) //初始化牌堆的牌位置   
        {
            float tmpShowTime = UseDelayTime * (i + 1);
            // This is the right top ring, centred at (202, 80).
            Vector3 nextPos = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180) + 202, 80 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].MoveTo(nextPos, -1000, IntervalTime, tmpShowTime, false);
            int j = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(BaseRotateAngle, Vector3.forward), IntervalTime).SetDelay(tmpShowTime).OnStart(() =>
            {
                InitCards[j].mTransform.SetParent(target3);
            });
            InitCards[i].mTransform.DOScale(Vector3.one * 0.5f, IntervalTime).SetDelay(tmpShowTime);
            BaseRotateAngle += Angle;
        }
        // The two lower rings hold 11 cards each (30–40 and 41–51), so the step becomes about
        // 32.73 degrees to close the circle.
        Angle = 360f / 11;
        BaseRotateAngle = 0;
        AreaGameObject4 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject4.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target4 = AreaGameObject4.GetComponent<RectTransform>();
        target4.localPosition = Vector3.zero;
        target4.localScale = Vector3.one;
        for (int i = 30; i < 41; i++) //初始化牌堆的牌位置   
        {
            float tmpShowTime = UseDelayTime * (i + 1);
            // 80 − 151 puts the lower ring centres at y = −71, with x at −96 here and +96 in the
            // next ring. Card 30, at 0 degrees, lands at (4, −71).
            Vector3 nextPos = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180) - 96, 80 - 151 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].MoveTo(nextPos, -1000, IntervalTime, tmpShowTime, false);
            int j = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(BaseRotateAngle, Vector3.forward), IntervalTime).SetDelay(tmpShowTime).OnStart(() =>
            {
                InitCards[j].mTransform.SetParent(target4);
            });
            InitCards[i].mTransform.DOScale(Vector3.one * 0.5f, IntervalTime).SetDelay(tmpShowTime);
            BaseRotateAngle += Angle;
        }

        BaseRotateAngle = 0;

        AreaGameObject5 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject5.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target5 = AreaGameObject5.GetComponent<RectTransform>();
        target5.localPosition = Vector3.zero;
        target5.localScale = Vector3.one;
        for (int i = 41; i < 52; i++) //初始化牌堆的牌位置   
        {
            float tmpShowTime = UseDelayTime * (i + 1);
            Vector3 nextPos = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180) + 96, 80 - 151 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].MoveTo(nextPos, -1000, IntervalTime, tmpShowTime, false);
            int j = i;
            InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(BaseRotateAngle, Vector3.forward), IntervalTime).SetDelay(tmpShowTime).OnStart(() =>
            {
                InitCards[j].mTransform.SetParent(target5);
            });
            InitCards[i].mTransform.DOScale(Vector3.one * 0.5f, IntervalTime).SetDelay(tmpShowTime);
            BaseRotateAngle += Angle;
        }

        // Update counts this down and calls EndEffect at about 6 s, just after the shrink below
        // ends at 5.1 + 0.8 = 5.9 s.
        AnimationTime = 6;

        StartDelayEffect = true;

        // After the last card lands at about 4.31 s, the whole layout zooms to 1.5 from 4.5 s to
        // 5.0 s, then shrinks to nothing from 5.1 s to 5.9 s.
        NewGamePage.Instance.AnimationTransform.DOScale(1.5f, 0.5f).SetDelay(4.5f);
        NewGamePage.Instance.AnimationTransform.DOScale(0, 0.8f).SetDelay(5.1f);
    }

    public override void EndEffect()
    {
        // Cards are hidden, not destroyed. The null checks on the rings let this run even when
        // StartEffect returned early and built no rings.
        for(int i = 0; i< InitCards.Count;i++)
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
        // Undoes the zoom and shrink from StartEffect, putting AnimationTransform back at the
        // origin with unit scale and no rotation for the next use.
        NewGamePage.Instance.AnimationTransform.localPosition = Vector3.zero;
        NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
        NewGamePage.Instance.AnimationTransform.localRotation = Quaternion.Euler(0, 0, 0);
        base.EndEffect();
    }

    public override void DestroyGameObject()
    {
        // Destroying a ring container also destroys any cards already reparented into it. The
        // final Destroy(this) removes only this component, not its GameObject.
        if(AreaGameObject1 != null)
        {
            Destroy(AreaGameObject1);
        }
        if (AreaGameObject2 != null)
        {
            Destroy(AreaGameObject2);
        }
        if (AreaGameObject3 != null)
        {
            Destroy(AreaGameObject3);
        }
        if (AreaGameObject4 != null)
        {
            Destroy(AreaGameObject4);
        }
        if (AreaGameObject5 != null)
        {
            Destroy(AreaGameObject5);
        }
        Destroy(this);
    }

    private void StartFourCircleEffect()
    {
        // NewGamePage.Instance supplies both the container source and its parent, so without it
        // nothing is built.
        if (NewGamePage.Instance == null)
        {
            return;
        }
        float BaseRotateAngle = 0;
        GameObject obj = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        RectTransform target = obj.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        for (int i = 0; i < 26; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            // Cards sit on a circle of radius R around (0, 230) in the container, spaced by the
            // current Angle. The +90 turns each card across its radial direction, and the rotation
            // is set in world space.
            InitCards[i].mTransform.localPosition = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180), 230 + R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(BaseRotateAngle + 90, Vector3.forward);
            BaseRotateAngle += Angle;
        }
        BaseRotateAngle = 0;
        GameObject obj1 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj1.transform.SetParent(NewGamePage.Instance.AnimationTransform);
        target = obj1.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        for (int i = 0; i < 26; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            // This ring is mirrored in y around (0, −230): subtracting the sine makes it advance
            // clockwise as the angle grows.
            InitCards[i].mTransform.localPosition = new Vector3(R * Mathf.Cos(BaseRotateAngle * Mathf.PI / 180), (-230) - R * Mathf.Sin(BaseRotateAngle * Mathf.PI / 180), 0);
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(BaseRotateAngle + 90, Vector3.forward);
            BaseRotateAngle += Angle;
        }
    }
    private void InitSquareEffect()
    {
        if (NewGamePage.Instance == null)
        {
            return;
        }
        // Builds four 13-card columns, each in its own container under OpenListStorageTransform.
        // Each container is then shifted and turned so the columns form the sides of a square.
        GameObject obj = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj.transform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
        RectTransform target = obj.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        // Indices run from 0 to 51 with no count check, so InitCards must hold at least 52 cards
        // here.
        for (int i = 0; i < 13; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            // This column sits at x = 100, going down from y = 180 in 30-unit steps: card 0 is at
            // 180 and card 12 at −180. Each card is turned 270 degrees in world space.
            InitCards[i].mTransform.localPosition = new Vector3(100, 180 - 30 * i);
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
        }
        target.localPosition = new Vector3(69, 0, 0);

        GameObject obj1 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj1.transform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
        target = obj1.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        for (int i = 13; i < 26; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            // The 31.5 spacing stretches this column, so card 25 sits at 180 − 31.5 × 12 = −198.
            InitCards[i].mTransform.localPosition = new Vector3(-100, 180 - 31.5f * (i - 13));
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
        }
        target.localPosition = new Vector3(12, -257, 0);
        // The four containers are turned 0, 270, 180 and 90 degrees, which puts each column on a
        // different side of the square.
        target.localRotation = Quaternion.Euler(0, 0, 270);

        GameObject obj2 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj2.transform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
        target = obj2.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        for (int i = 26; i < 39; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            InitCards[i].mTransform.localPosition = new Vector3(-100, 180 - 30 * (i - 26));
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
        }
        target.localPosition = new Vector3(-264, 0, 0);
        target.localRotation = Quaternion.Euler(0, 0, 180);

        GameObject obj3 = GameObject.Instantiate(NewGamePage.Instance.SelectListStorageTransform.gameObject);
        obj3.transform.SetParent(NewGamePage.Instance.OpenListStorageTransform);
        target = obj3.GetComponent<RectTransform>();
        target.localPosition = Vector3.zero;
        target.localScale = Vector3.one;
        for (int i = 39; i < 52; i++)
        {
            InitCards[i].mTransform.SetParent(target);
            InitCards[i].mTransform.localPosition = new Vector3(100, 180 - 31.5f * (i - 39));
            InitCards[i].mTransform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
        }
        target.localPosition = new Vector3(-7, 63, 0);
        target.localRotation = Quaternion.Euler(0, 0, 90);
        // Every card pulses to 1.5 over 0.3 s, with card i starting at 0.1 × i s (card 51 at 5.1
        // s), then snaps back to unit scale when its tween completes.
        for (int i = 0; i < 52; i++)
        {
            int j = i;
            InitCards[i].mTransform.DOScale(Vector3.one * 1.5f, 0.3f).SetDelay(i * 0.1f).OnComplete(() =>
            {
                InitCards[j].mTransform.localScale = Vector3.one;
            });
        }
    }

    private void ReplaySquareEffect()
    {
    }

    public override void Update()
    {
        // Only StartEffect arms this countdown. It fires EndEffect once and then disarms itself,
        // while base.Update runs every frame either way.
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

    private void OnDestroy()
    {
    }
}
