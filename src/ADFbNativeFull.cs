/*
 * Turns the object into a full-screen native ad panel that works with the ADFbNative on the same
 * object. Start stretches the panel, slides its background up from y = -800, finds its children by
 * path and hides both close buttons. It then replaces ADFbNative's result callbacks and registers
 * a back-key handler. The load callbacks decide which background and buttons are shown, and
 * OnClick(0) closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ADFbNativeFull : MonoBehaviour
{
    private Transform btn_close;
    private Transform btn_close_small;
    private Transform btn_frash;
    private Transform bg_FbNative;
    private ADFbNative adFbNative;
    private Image mask;
    private Text noadshow;
    private string key;

    void Start()
    {
        var rect = GetComponent<RectTransform>();
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        transform.localScale = Vector3.one;
        Transform bg = transform.Find("bg");
        bg_FbNative = bg.Find("bg1");
        float y_pos = bg.localPosition.y;
        bg.localPosition = new Vector3(0, -800);
        bg.DOLocalMoveY(y_pos, 0.6f).SetEase(Ease.OutBack).SetUpdate(true);
        btn_frash = bg.Find("btn_frash");
        btn_close_small = bg.Find("bg1/mask/btn_close1");
        btn_close_small.gameObject.SetActive(false);
        btn_close = bg.Find("btn_close");
        btn_close.gameObject.SetActive(false);
        adFbNative = GetComponent<ADFbNative>();
        adFbNative.NativeSuccessed = NativeSuccessed;
        adFbNative.NativeFailed = NativeFailed;
        // The returned key is kept so OnClick(0) can release the same back-key registration.
        key = BackKeyManager.Init.ReceiveDelegateArgsFunc("ADFbNativeFull", BackKeyPressed, true, 0f);
    }

    private void NativeFailed(NativeType nativeType, string s)
    {
        bg_FbNative.gameObject.SetActive(true);
        btn_close.gameObject.SetActive(true);
        btn_frash.gameObject.SetActive(false);
    }

    /// <summary>
    /// An Admob result hides the Facebook background and shows the close button; a Facebook result
    /// only shows the background.
    /// </summary>
    private void NativeSuccessed(NativeType nativeType)
    {
        if (nativeType == NativeType.Admob)
        {
            bg_FbNative.gameObject.SetActive(false);
            btn_close.gameObject.SetActive(true);
            btn_frash.gameObject.SetActive(false);
        }
        else
        {
            bg_FbNative.gameObject.SetActive(true);
        }
    }

    private bool BackKeyPressed(string key)
    {
        OnClick(0);
        return false;
    }

    /// <summary>
    /// Index 0 destroys the panel and releases the back key; index 1 does nothing.
    /// </summary>
    public void OnClick(int i)
    {
        switch (i)
        {
            case 0:
                Destroy(gameObject);
                BackKeyManager.Init.RescindDelegate(key);
                break;
            case 1:
                break;
        }
    }
}
