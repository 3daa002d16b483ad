/*
 * Strip of links to other games that slides up and down. Show raises PanelTransform and registers
 * the back key; Hide slides it down and deactivates it when the tween ends. The show flag blocks
 * repeated calls in both directions. Orientation changes resize the content strip and move the
 * close button.
 */
using Assets.Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoreGamePanel : MonoBehaviour
{
    public static MoreGamePanel Instance;
    public Transform PanelTransform;
    public RectTransform ContentRectTransform;
    public Transform BtnCloseTransform;
    public bool show = false;
    bool firstshow;
    CanvasScaler UICanvasScaler;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        // show stays true until the slide-out finishes, so Show called during the 0.5 s exit
        // returns without doing anything.
        if (show)
        {
            return;
        }
        show = true;

        if (!PanelTransform.gameObject.activeSelf)
        {
            PanelTransform.gameObject.SetActive(true);
        }

        // SetUpdate(true) lets the slide run even when Time.timeScale is zero.
        PanelTransform.DOLocalMoveY(15, 0.5f).SetEase(Ease.OutQuad).SetUpdate<Tweener>(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("MoreGamePanel", OnBackKeyPressed, false);

        firstshow = true;
        // Hidden while firstshow is set, so the first orientation call lays out the strip and then
        // activates it.
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }


    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = gameObject.GetComponent<CanvasScaler>();
        }
        if (DeviceChange.orientation <= (int)ScreenOrientation.PortraitUpsideDown)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            // Portrait uses a 1260-unit strip with a 720-wide reference resolution; landscape uses
            // 660 units with a 1280-wide one and moves the close button from x 336 to 600.
            ContentRectTransform.sizeDelta = new Vector2(1260, 206);
            BtnCloseTransform.localPosition = new Vector3(336, 76);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            ContentRectTransform.sizeDelta = new Vector2(660, 206);
            BtnCloseTransform.localPosition = new Vector3(600, 76);
        }

        if (firstshow)
        {
            gameObject.SetActive(true);
        }
        firstshow = false;
    }


    bool OnBackKeyPressed(string args)
    {

        // The back key acts like the close button, including its click sound.
        OnClick(0);

        return false;
    }

    public void Hide()
    {
        if (!show)
        {
            return;
        }

        // The back key and orientation hook are released at once, but show is cleared only when
        // the 0.5 s slide to y -233 completes.
        PanelTransform.DOLocalMoveY(-233, 0.5f).SetEase(Ease.OutQuad).SetUpdate<Tweener>(true).OnComplete(() => 
        {
            PanelTransform.gameObject.SetActive(false);
            show = false;
        });

        BackKeyManager.Init.RescindDelegate("MoreGamePanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index)
    {
        GameRoot.Instance.PlayOneShot("button_click");

        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
                // Buttons 1 to 12 map to MoreGameAds entries 0 to 11; for example, index 3 opens
                // the Android link of entry 2. Any other index does nothing.
                Application.OpenURL(MoreGameConfig.MoreGameAds[index - 1].LinkAndroid);
                break;
        }
    }

}
