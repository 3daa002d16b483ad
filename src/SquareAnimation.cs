/*
 * Plays a game-over card animation that lays 52 cards out as a square frame with four cards in its
 * centre, pulses them twice, then clears them away. StartEffect clones the page's storage
 * container five times under the page's animation transform. It then tweens each card to a slot
 * with staggered delays and moves the card into its group's clone when the card's rotation tween
 * starts. Update counts down DelayTime, calls DelayEffect for each pulse, then calls EndEffect,
 * which hides everything and slides the animation transform away. DestroyGameObject removes the
 * clones and this component.
 */
using Assets.Scripts.Component.Element;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class SquareAnimation : GameOverAnimation
{
    /// <summary>
    /// Number of pulses run so far; Update ends the effect after two.
    /// </summary>
    private int EffectCount = 0;
    public GameObject AreaGameObject1;
    public GameObject AreaGameObject2;
    public GameObject AreaGameObject3;
    public GameObject AreaGameObject4;
    public GameObject AreaGameObject5;
    public float R = 300;
    public float Angle = 7;

    /// <summary>
    /// Seconds left until the next step of the pulse cycle; StartEffect sets it to the moment the
    /// last card lands.
    /// </summary>
    private float DelayTime = 1;

    public override void StartEffect()
    {
        base.StartEffect();
        // Indices 0 to 51 are used below, so with fewer than 52 cards the layout is skipped and
        // only the base start runs.
        if (InitCards.Count < 52)
        {
            return;
        }

        // The fifth clone stays unrotated and holds the four centre cards; the other four clones
        // are rotated 20 degrees about z.
        AreaGameObject5 =
            Instantiate(
                Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject5.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform5 = AreaGameObject5.GetComponent<RectTransform>();
        mTransform5.localPosition = Vector3.zero;
        mTransform5.localScale = Vector3.one;
        AreaGameObject1 =
            Instantiate(
                Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject1.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform = AreaGameObject1.GetComponent<RectTransform>();
        mTransform.localPosition = Vector3.zero;
        mTransform.localScale = Vector3.one;
        mTransform.localRotation = Quaternion.Euler(0, 0, 20);
        float baseTime = 0.2f;
        float addBase = 0.1f;
        float time;
        Vector3 targetPos;
        // Cards 0–10 form one side at x 169: y = 180 − 30·(i+2) runs from 120 for i = 0 down to
        // −180 for i = 10, and each card starts 0.1 s after the previous one.
        for (int i = 0; i < 11; i++)
        {
            time = addBase * (i + 1);
            targetPos = new Vector3(169f, 180f - 30 * (i + 2));
            InitCards[i].MoveTo(targetPos, -1000, baseTime, time);
            int index = i;
            // Reparenting in OnStart moves the card into the group's clone only when its delay
            // ends and its turn begins, not immediately.
            Tweener delay = InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(270, Vector3.forward), baseTime)
                .SetDelay(time).OnStart(() =>
                {
                    InitCards[index].mTransform.SetParent(mTransform);
                });
        }

        AreaGameObject2 =
            Instantiate(
                Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject2.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        RectTransform mTransform2 = AreaGameObject2.GetComponent<RectTransform>();
        mTransform2.localPosition = Vector3.zero;
        mTransform2.localScale = Vector3.one;
        mTransform2.localRotation = Quaternion.Euler(0, 0, 20);
        // Cards 11–22 form the side at y −157: x = 192 − 31.5·(i−11) runs from 192 down to −154.5.
        for (int i = 11; i < 23; i++)
        {
            time = addBase * (i + 1);
            targetPos = new Vector3(180f - 31.5f * (i - 11) + 12, -157f);
            InitCards[i].MoveTo(targetPos, -1000, baseTime, time);
            int index = i;
            Tweener delay = InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(180, Vector3.forward), baseTime)
                .SetDelay(time).OnStart(() =>
                {
                    InitCards[index].mTransform.SetParent(mTransform2);
                });
        }

        AreaGameObject3 =
            Instantiate(
                Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject3.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);
        baseTime = 0.15f;
        RectTransform mTransform3 = AreaGameObject3.GetComponent<RectTransform>();
        mTransform3.localPosition = Vector3.zero;
        mTransform3.localScale = Vector3.one;
        mTransform3.localRotation = Quaternion.Euler(0, 0, 20);
        // Cards 23–34 form the side at x −164, with y rising from −180 to 150. Here the delay uses
        // i rather than i+1, and each move takes 0.15 s.
        for (int i = 23; i < 35; i++)
        {
            targetPos = new Vector3(-164f, -180f + 30 * (i - 23));
            time = addBase * i;
            InitCards[i].MoveTo(targetPos, -1000, baseTime, time);
            int index = i;
            Tweener delay = InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(90, Vector3.forward), baseTime)
                .SetDelay(time).OnStart(() =>
                {
                    InitCards[index].mTransform.SetParent(mTransform3);
                });
        }

        AreaGameObject4 =
            Instantiate(
                Assets.Scripts.Component.Page.NewGamePage.Instance.SelectListStorageTransform.gameObject);
        AreaGameObject4.transform.SetParent(Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform);

        baseTime = 0.1f;
        RectTransform mTransform4 = AreaGameObject4.GetComponent<RectTransform>();
        mTransform4.localPosition = Vector3.zero;
        mTransform4.localScale = Vector3.one;
        mTransform4.localRotation = Quaternion.Euler(0, 0, 20);
        // Cards 35–47 form the side at y 163: x = −187 + 31.5·(i−35) runs from −187 to 191, with
        // 0.1 s moves.
        for (int i = 35; i < 48; i++)
        {
            time = addBase * i;
            targetPos = new Vector3(-180f + 31.5f * (i - 35) - 7, 163);
            InitCards[i].MoveTo(targetPos, -1000, baseTime, time);
            int index = i;
            Tweener delay = InitCards[i].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(360, Vector3.forward), baseTime)
                .SetDelay(time).OnStart(() =>
                {
                    InitCards[index].mTransform.SetParent(mTransform4);
                });
        }

        // Cards 48–51 go to four fixed centre spots in the fifth clone; SetAsFirstSibling draws
        // each one behind the cards already placed there.
        time = addBase * 48;
        targetPos = new Vector3(40, -50, 0);
        InitCards[48].MoveTo(targetPos, -1000, baseTime, time);
        Tweener delay2 = InitCards[48].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(270, Vector3.forward), baseTime)
            .SetDelay(time).OnStart(() =>
            {
                InitCards[48].mTransform.SetParent(mTransform5);
                InitCards[48].mTransform.SetAsFirstSibling();
            });

        time = addBase * 49;
        targetPos = new Vector3(55, 28.6f, 0);
        InitCards[49].MoveTo(targetPos, -1000, baseTime, time);
        Tweener delay3 = InitCards[49].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(360, Vector3.forward), baseTime)
            .SetDelay(time).OnStart(() =>
            {
                InitCards[49].mTransform.SetParent(mTransform5);
                InitCards[49].mTransform.SetAsFirstSibling();
            });

        time = addBase * 50;
        targetPos = new Vector3(-29.3f, 54, 0);
        InitCards[50].MoveTo(targetPos, -1000, baseTime, time);
        Tweener delay4 = InitCards[50].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(90, Vector3.forward), baseTime)
            .SetDelay(time).OnStart(() =>
            {
                InitCards[50].mTransform.SetParent(mTransform5);
                InitCards[50].mTransform.SetAsFirstSibling();
            });


        time = addBase * 51;
        targetPos = new Vector3(-74, -23, 0);
        InitCards[51].MoveTo(targetPos, -1000, baseTime, time);
        Tweener delay5 = InitCards[51].mTransform.DOLocalRotateQuaternion(Quaternion.AngleAxis(180, Vector3.forward), baseTime)
            .SetDelay(time).OnStart(() =>
            {
                InitCards[51].mTransform.SetParent(mTransform5);
                InitCards[51].mTransform.SetAsFirstSibling();
            });

        // The last card starts at 0.1·51 = 5.1 s and takes 0.1 s, so the first pulse waits 5.2 s.
        DelayTime = time + baseTime;
        StartDelayEffect = true;
    }

    public override void EndEffect()
    {
        // Every card in InitCards is hidden, not only the 52 that were laid out.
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

        // DOMoveX moves the world x to −1000 over 0.3 s; when it completes, the local position,
        // scale and rotation are reset for the next use.
        Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.DOMoveX(-1000, 0.3f).OnComplete(() =>
        {
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localPosition =
                        Vector3.zero;
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localScale = Vector3.one;
            Assets.Scripts.Component.Page.NewGamePage.Instance.AnimationTransform.localRotation =
                Quaternion.Euler(0, 0, 0);
        });

        base.EndEffect();
    }


    public override void DestroyGameObject()
    {
        if (AreaGameObject1 != null)
        {
            GameObject.Destroy(AreaGameObject1);
        }

        if (AreaGameObject2 != null)
        {
            GameObject.Destroy(AreaGameObject2);
        }

        if (AreaGameObject3 != null)
        {
            GameObject.Destroy(AreaGameObject3);
        }

        if (AreaGameObject4 != null)
        {
            GameObject.Destroy(AreaGameObject4);
        }

        if (AreaGameObject5 != null)
        {
            GameObject.Destroy(AreaGameObject5);
        }

        // Destroy(this) removes only this component; the game object it sits on stays.
        Destroy(this);
    }

    private void DelayEffect()
    {
        EffectCount += 1;
        // Each card grows to 1.5 times its size in 0.1 s, starting 0.02 s after the previous card.
        // The last card starts at 1.02 s and ends at 1.12 s, inside the 1.2 s Update waits between
        // pulses. OnComplete snaps each card back to normal scale.
        for (int i = 0; i < 52; i++)
        {
            int index = i;
            InitCards[i].mTransform.DOScale(Vector3.one * 1.5f, 0.1f)
                .SetDelay(i * 0.02f).OnComplete(() =>
                {
                    InitCards[index].mTransform.localScale = Vector3.one;
                });
        }
    }

    public override void Update()
    {
        if (StartDelayEffect)
        {
            DelayTime -= Time.deltaTime;
            // Trace: the first expiry pulses with EffectCount going 0→1, the second goes 1→2 after
            // 1.2 s, and the third sees 2 and ends the effect, so there are two pulses.
            if (DelayTime < 0)
            {
                if (EffectCount >= 2)
                {
                    StartDelayEffect = false;
                    EndEffect();
                    // Returning here skips base.Update for this frame.
                    return;
                }
                else
                {
                    DelayTime = 1.2f;
                    DelayEffect();
                }
            }
        }
        base.Update();
    }

    private void OnDestroy()
    {
    }
}
