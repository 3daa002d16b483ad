/*
 * Runs a small corner badge that expands on tap to show a prompt, and opens an ad-choices page
 * from it. Start caches the bg, icon and mask children and hides the mask fill. When isAuto is
 * set, Start also pins the badge to the corner chosen by direction. OnClick(0) toggles expansion
 * with half-second tweens and schedules an automatic collapse through DelayOnClick. OnClick(1)
 * opens the page only while the mask is at least partly filled, and OnDisable restores the
 * collapsed state.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdChoices : MonoBehaviour
{
    /// <summary>
    /// When false, Start skips the corner layout and OnClick(0) does nothing, so the badge never
    /// moves or expands; OnClick(1) still checks the mask fill.
    /// </summary>
    public bool isAuto = true;
    private const string FbChoicesUrl = "https://m.facebook.com/ads/ad_choices";
    /// <summary>
    /// Picks the corner the badge is pinned to and the way it slides; Start and OnClick(0) read it
    /// only when isAuto is set.
    /// </summary>
    public ExpandDirection direction;

    private RectTransform rect;
    /// <summary>
    /// rect的位置
    /// </summary>
    public Vector2 rect_Pos_Offset;
    /// <summary>
    /// 展开背景
    /// </summary>
    private Transform bg;
    /// <summary>
    /// 中间图标
    /// </summary>
    private Transform icon;
    /// <summary>
    /// 展开提示
    /// </summary>
    private Transform mask;
    private Image im_mask;

    /// <summary>
    /// Width and x position of the mask as laid out before Start moves it; the width is also the
    /// distance the badge slides when it expands.
    /// </summary>
    private float mask_sizedelta_x;
    private float mask_pos_x;

    /// <summary>
    /// True between an expand and its collapse; OnClick(0) uses it to choose between opening and
    /// closing.
    /// </summary>
    private bool isexpand = false;
    /// <summary>
    /// Handle of the pending automatic collapse, so a manual collapse can stop it.
    /// </summary>
    private Coroutine coroutine;

    /// <summary>
    /// Size captured before any inset call, reused as the fixed size in every corner layout and
    /// when placing the mask.
    /// </summary>
    private Vector2 rect_sizeDelta;

    void Start()
    {

        rect = GetComponent<RectTransform>();
        rect_sizeDelta = rect.sizeDelta;
        bg = transform.Find("bg");
        icon = transform.Find("icon");
        mask = transform.Find("mask");
        im_mask = mask.GetComponent<Image>();
        // The mask starts empty and inactive; OnClick(0) activates it before filling it.
        im_mask.fillAmount = 0f;
        im_mask.gameObject.SetActive(false);
        // The mask's own width and x offset are read here, before the switch below moves it.
        RectTransform btn = mask.GetComponent<RectTransform>();
        mask_sizedelta_x = btn.sizeDelta.x;
        mask_pos_x = btn.anchoredPosition.x;

        if (isAuto)
        {
            switch (direction)
            {
                case ExpandDirection.TopToLeft:
                    // Pivot and the two parent-edge insets pin the badge to a corner, offset by
                    // rect_Pos_Offset; the negative scales mirror the art to face that corner.
                    rect.pivot = new Vector2(1, 1);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, rect_Pos_Offset.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, rect_Pos_Offset.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(-1, -1, 1);
                    icon.localScale = new Vector3(-1, 1, 1);
                    // The mask sits at the badge's outer corner, its saved x offset mirrored for
                    // the leftward directions; fillOrigin is 0 here and 1 in the rightward cases,
                    // choosing the end the fill grows from.
                    mask.localPosition = new Vector2(-mask_pos_x, 0) + new Vector2(-rect_sizeDelta.x * 0.5f, -rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 0;
                    break;
                case ExpandDirection.TopToRight:
                    rect.pivot = new Vector2(0, 1);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, rect_Pos_Offset.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, rect_Pos_Offset.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(1, -1, 1);
                    icon.localScale = new Vector3(1, 1, 1);
                    mask.localPosition = new Vector2(mask_pos_x, 0) + new Vector2(rect_sizeDelta.x * 0.5f, -rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 1;
                    break;
                case ExpandDirection.BottomToLeft:
                    rect.pivot = new Vector2(1, 0);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, rect_Pos_Offset.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, rect_Pos_Offset.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(-1, 1, 1);
                    icon.localScale = new Vector3(-1, 1, 1);
                    mask.localPosition = new Vector2(-mask_pos_x, 0) + new Vector2(-rect_sizeDelta.x * 0.5f, rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 0;
                    break;
                case ExpandDirection.BottomToRight:
                    rect.pivot = new Vector2(0, 0);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, rect_Pos_Offset.y, rect_sizeDelta.y);
                    rect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, rect_Pos_Offset.x, rect_sizeDelta.x);
                    bg.localScale = new Vector3(1, 1, 1);
                    icon.localScale = new Vector3(1, 1, 1);
                    mask.localPosition = new Vector2(mask_pos_x, 0) + new Vector2(rect_sizeDelta.x * 0.5f, rect_sizeDelta.y * 0.5f);
                    im_mask.fillOrigin = 1;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Waits 2.5 through GameHelper.Init.WaitForRealSeconds, then calls OnClick(0), which collapses
    /// the badge while it is still expanded.
    /// </summary>
    IEnumerator DelayOnClick(int index)
    {
        yield return StartCoroutine(GameHelper.Init.WaitForRealSeconds(2.5f));
        OnClick(index);
    }

    /// <summary>
    /// Index 0 toggles expansion and 1 opens the ad-choices page; 2 and any other value do nothing.
    /// </summary>
    public void OnClick(int index)
    {
        switch (index)
        {
            case 0:
                if (isAuto)
                {
                    // A manual collapse stops the pending automatic one first; otherwise it would
                    // later find isexpand false and expand the badge again.
                    if (isexpand)
                    {
                        StopCoroutine(coroutine);//取消退出操作
                        // SetUpdate(true) runs both tweens on unscaled time, so they still play
                        // while Time.timeScale is zero; the mask is deactivated only once its fill
                        // has emptied.
                        rect.DOAnchorPosX(rect_Pos_Offset.x, 0.5f).SetUpdate(true);
                        im_mask.DOFillAmount(0, 0.5f).SetUpdate(true).OnComplete(() =>
                        {
                            im_mask.gameObject.SetActive(false);
                        });
                        isexpand = false;
                    }
                    else
                    {
                        im_mask.gameObject.SetActive(true);
                        // The badge slides by the mask width, left for the leftward directions and
                        // right for the others; a mask 100 wide with an offset x of 10 gives a
                        // target x of -90 or 110.
                        switch (direction)
                        {
                            case ExpandDirection.TopToLeft:
                                rect.DOAnchorPosX(-mask_sizedelta_x + rect_Pos_Offset.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.TopToRight:
                                rect.DOAnchorPosX(mask_sizedelta_x + rect_Pos_Offset.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.BottomToLeft:
                                rect.DOAnchorPosX(-mask_sizedelta_x + rect_Pos_Offset.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            case ExpandDirection.BottomToRight:
                                rect.DOAnchorPosX(mask_sizedelta_x + rect_Pos_Offset.x, 0.5f).SetUpdate(true);
                                im_mask.DOFillAmount(1, 0.5f).SetUpdate(true);
                                isexpand = true;
                                break;
                            default:
                                break;
                        }
                        //延迟退出
                        coroutine = StartCoroutine(DelayOnClick(0));
                    }
                }
                break;
            case 1:
                //判断是否打开
                if (im_mask.fillAmount > 0)
                {
                    // fillAmount stays above 0 from the first frame of an expand until the
                    // collapse tween empties it, so a tap during either tween also opens the page.
                    Application.OpenURL(FbChoicesUrl);
                }
                break;
            case 2:
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
        // Returns early when Start has not yet cached the references.
        if (rect == null || im_mask == null) return;
        // Running expand or collapse tweens are killed first, so they cannot undo the reset.
        rect.DOKill();
        im_mask.DOKill();
        // Only x is restored; y keeps whatever the corner layout set.
        rect.anchoredPosition = new Vector2(rect_Pos_Offset.x, rect.anchoredPosition.y);
        im_mask.fillAmount = 0;
        im_mask.gameObject.SetActive(false);
        isexpand = false;
    }

}
