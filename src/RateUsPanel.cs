/*
 * Pops up a rate-us dialog as soon as the object wakes. `DelayShow` slides the panel up, makes the
 * stars hop in turn, and after one second turns on the mask and the back-key handler. It also
 * keeps the canvas reference resolution in step with orientation changes. Each button plays a
 * click and calls `Hide`, which slides the panel down, destroys it and clears the popup flag. The
 * rate button also saves that the game was rated, and the worse button opens a support message.
 */
using Assets.Scripts;
using Assets.Scripts.Data;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class RateUsPanel : MonoBehaviour
{
    public static RateUsPanel Instance;
    public GameObject UIMask;
    public Transform Panel;

    public Image Line;
    public Text LaterDescText;

    public List<RectTransform> StarList;

    private CanvasScaler UICanvasScaler;

    /// <summary>
    /// Set on the first `Hide`, so any later call only finishes the exit tween instead of starting
    /// another.
    /// </summary>
    private bool hide;

    private void Awake()
    {
        Instance = this;
        DelayShow();

    }

    public void DelayShow()
    {
        gameObject.SetActive(true);
        UIMask.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange(); 
        var panel = this.Panel;
        // Tweening Z scale to 1 works as a one-second timer. When it ends, the mask and back-key
        // handler are switched on.
        panel.DOScaleZ(1f, 1f).SetUpdate(true).OnComplete(() =>
        {
            UIMask.SetActive(true);
            BackKeyManager.Init.ReceiveDelegateArgsFunc("RateUsPanel", OnBackKeyPressed, false, 1f);

        });
        // The panel starts 1280 units below centre and rises after 0.7 s over 0.8 s, so it lands
        // at 1.5 s.
        panel.localPosition = new Vector3(0, -1280, 0);
        panel.DOLocalMoveY(0, 0.8f).SetDelay(0.7f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete(() =>
        {
            for (int i = 0; i < StarList.Count; i++)
            {
                // Each star goes up 50 units and back. A delay of 0.2·i+0.2 staggers them, so star
                // 0 starts 0.2 s and star 2 starts 0.6 s after the panel lands.
                Vector3[] pathv3 = new Vector3[3] { StarList[i].localPosition, StarList[i].localPosition + new Vector3(0, 50, 0), StarList[i].localPosition };
                StarList[i].DOLocalPath(pathv3, 0.5f, PathType.Linear, PathMode.Full3D, 10).SetDelay(0.2f * i + 0.2f).SetUpdate(true);
            }
        });

        // Sizes the one-unit-high line to the width of the "later" text.
        Line.rectTransform.sizeDelta = new Vector2(LaterDescText.preferredWidth, 1);
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }

        // Orientation values of 2 or less get a 720×1280 reference, and larger values get
        // 1280×720.
        if (DeviceChange.orientation <= 2)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public void Hide()
    {
        if (hide)
        {
            // Passing `true` completes the running exit tween, so its callback destroys the panel
            // right away.
            Panel.DOKill(true);
            return;
        }
        hide = true;
        UIMask.SetActive(false);
        // The entrance tweens are killed, so their end cannot turn the mask and back key on again.
        Panel.DOKill();
        var panel = this.Panel;
        panel.DOLocalMoveY(-1280, 0.8f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            Destroy(gameObject);
            PopupManager.Instance.IsPopupPanel = false;
        });
        // Unsubscribes from the static event so it no longer calls this panel after it is
        // destroyed.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    private void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("RateUsPanel");
    }

    public void OnRateRelease()
    {
        PlayButtonClickSound();
        // The rated flag is stored before the rating page is opened.
        CommonSetting.Instance.IsRated = true;
        CommonSetting.Instance.Save();
        UnityUtilities.Android.AndroidPackageManager.RateUs();
        Hide();
    }



    public void OnLaterRelease()
    {
        PlayButtonClickSound();
        Hide();
    }

    public void OnWorseRelease()
    {
        Hide();
        PlayButtonClickSound();
        // The OS, device type and model are joined without separators. The result goes into the
        // support subject after the app version.
        string deviceDesc = SystemInfo.operatingSystem + SystemInfo.deviceType + SystemInfo.deviceModel;
        UnityUtilities.Android.AndroidPackageManager.ContactUs("support@dradalia.com", "Solitaire Classic - Support " + UnityUtilities.Android.AndroidPackageManager.GetAppVersion() + "-" + deviceDesc, string.Empty);
    }

    private void PlayButtonClickSound()
    {
        // The click sound is skipped when no `GameRoot` exists.
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
    }
}
