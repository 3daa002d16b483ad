/*
 * Shows a quit dialog that swaps a spinning loading icon for either a native ad view or a prize
 * view. `NativeSuccessed` and `NativeFailed` hide the spinner and slide one of the two views up.
 * `Update` spins the spinner and counts `requestDelay` down, falling back to `NativeFailed` when
 * it runs out. `Hide` slides whichever view is showing back down before destroying the dialog.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class QuitPanel : MonoBehaviour
{
    public static QuitPanel Instance;

    public ADFbNative FBAdNative;

    private Transform ad, prize, loading;

    /// <summary>
    /// Seconds left before the native request is treated as failed; it counts down only while the
    /// loading icon is active.
    /// </summary>
    private float requestDelay;

    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        // Calling `Show` ends the application at once rather than displaying the dialog.
        Application.Quit();
    }
    private void NativeSuccessed(NativeType nativeType)
    {
        loading.gameObject.SetActive(false);
        // Stops the endless spin tween from `Update` so it does not keep running on the hidden
        // icon.
        loading.DOKill();
        ad.gameObject.SetActive(true);
        ad.DOLocalMoveY(10f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
    }
    private void NativeFailed(NativeType nativeType, string s)
    {
        loading.gameObject.SetActive(false);
        loading.DOKill();
        prize.gameObject.SetActive(true);
        prize.DOLocalMoveY(10f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    public void Hide()
    {
        // Only the view that is active is slid out. If neither became active, the object is
        // destroyed immediately.
        if (ad.gameObject.activeSelf)
        {
            ad.DOLocalMoveY(-1000f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
        else if (prize.gameObject.activeSelf)
        {
            prize.DOLocalMoveY(-1000f, 0.6f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private bool BackKeyPressed(string key)
    {
        OnClick(0);
        return false;
    }

    public void OnClick(int index)
    {
        switch (index)
        {
            case 0: //Cancel
                Hide();
                break;
            case 1: //GetMore
                Application.OpenURL("market://details?id=com.velsanor.games.coin.prizes.dozer");
                break;
            case 2: //QuitGame
                Application.Quit();
                break;
            default:
                break;
        }
    }

    private void OnDestroy()
    {
        // Removes the back-key delegate held under the key "QuitPanel".
        BackKeyManager.Init.RescindDelegate("QuitPanel");
    }

    private void Update()
    {
        if (loading.gameObject.activeSelf)
        {
            loading.DORotate(new Vector3(0, 0, -360), 1f, RotateMode.WorldAxisAdd)
                 .SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);

            requestDelay -= Time.deltaTime;
            // With `requestDelay` at 3 and frames of about 0.016 s, this fires after about 188
            // frames. `NativeFailed` turns the loading icon off, so this branch runs only once.
            if (requestDelay < 0)
            {
                NativeFailed(NativeType.Facebook, string.Empty);
            }
        }

    }
}
