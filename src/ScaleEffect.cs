/*
 * Pops the object from InitScale to TargetScale over StayTime seconds with UseEase when it starts.
 * SetUpdate(true) makes the tween ignore Time.timeScale, so it plays while paused.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleEffect : MonoBehaviour
{
    public float InitScale = 0;
    public float TargetScale = 1;
    public float StayTime = 0.5f;
    public Ease UseEase = Ease.OutBack;
    // Use this for initialization
    void Start()
    {
        StartEffect();
    }

    public void StartEffect()
    {
        transform.localScale = Vector3.one * InitScale;
        transform.DOScale(Vector3.one * TargetScale, StayTime).SetEase(UseEase).SetUpdate(true);
    }
}
