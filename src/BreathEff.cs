/*
 * Makes CurImage pulse by looping a DOTween fade from full opacity to MinValue over StayTime
 * seconds. With IsYoyo it fades back the same way; otherwise each loop jumps back to opaque. Start
 * turns the pulse on, and SetBreath(false) stops it and leaves the image transparent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI图片透明度缓动效果
/// </summary>
public class BreathEff : MonoBehaviour
{

    public Image CurImage;
    private bool isBreath = false;
    public bool IsYoyo;

    public float StayTime = 1;
    public float MinValue = 0f;
    public float MaxValue = 1f;

    private void Start()
    {
        CurImage.color = new Color(1, 1, 1, MaxValue);
        SetBreath(true);
    }

    public void SetBreath(bool show)
    {
        // Acts only on a change, so repeated calls with the same value leave the running tween
        // alone.
        if (isBreath != show)
        {
            if (show)
            {
                CurImage.DOKill();
                CurImage.color = new Color(1, 1, 1, 1);
                if (IsYoyo)
                {
                    CurImage.DOFade(MinValue, StayTime).SetLoops(-1, LoopType.Yoyo);
                }
                else
                {
                    CurImage.DOFade(MinValue, StayTime).SetLoops(-1);
                }

            }
            else
            {
                CurImage.DOKill();
                CurImage.color = new Color(1, 1, 1, 0);
            }
        }
        isBreath = show;
    }
}
