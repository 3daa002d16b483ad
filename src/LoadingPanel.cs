/*
 * Spinner overlay that rotates a transform while loading, with a back-key handler that does
 * nothing, until EndLoading destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance;

    public Transform LoadingTransform;

    void Awake()
    {
        Instance = this;
    }

    public void StartLoading()
    {
        // Adds -360 degrees per second around the world Z axis, at a linear rate, looping forever
        // and ignoring Time.timeScale.
        this.LoadingTransform.DORotate(new Vector3(0, 0 ,-360), 1, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1).SetUpdate<Tweener>(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("LoadingPanel", OnBackKeyPressed, false);

    }


    bool OnBackKeyPressed(string key)
    {
        return false;
    }

    public void EndLoading()
    {
        Destroy(gameObject);
        // DOKill(true) completes the endless tween before killing it.
        LoadingTransform.DOKill(true);
        BackKeyManager.Init.RescindDelegate("LoadingPanel");
    }
}
