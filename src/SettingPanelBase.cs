/*
 * Base for settings sub-pages. On Start it takes SettingPanel.Instance, subscribes to banner
 * events, fades the settings panel out and pushes itself onto that panel's stack. Hide
 * unsubscribes, destroys the page and fades the settings panel back in. The layout pass mirrors
 * the settings panel's portrait and landscape offsets.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelBase : MonoBehaviour
{

    /// <summary>
    /// Read from SettingPanel.Instance in Start, so the settings panel must already exist.
    /// </summary>
    protected SettingPanel settingPanel;

    public RectTransform BgRect;
    public RectTransform BottomRect;

    public RectTransform TopRect;

    public RectTransform ContentRect;

    /// <summary>
    /// Lets only the first layout pass after a subclass sets it activate the object.
    /// </summary>
    protected bool firstshow;

    protected CanvasScaler UICanvasScaler;

    void Start()
    {
        settingPanel = SettingPanel.Instance;
        UnityUtilities.AdManager.Instance.ShowBannerAction += ShowBannerAction;

        settingPanel.RenderPanel(false);

        settingPanel.AddSubPanel2Stack(this, true);
    }

    /// <summary>
    /// With a banner, the bottom bar moves from 10 to 120 and the background's bottom edge from 130
    /// to 240.
    /// </summary>
    public virtual void ShowBannerAction(bool show)
    {
        if(show)
        {
            BottomRect.anchoredPosition = new Vector2(0, 120);
            BgRect.offsetMin = new Vector2(0, 240);
        }
        else
        {
            BottomRect.anchoredPosition = new Vector2(0, 10);
            BgRect.offsetMin = new Vector2(0, 130);
        }
    }

    public virtual void Hide()
    {
        UnityUtilities.AdManager.Instance.ShowBannerAction -= ShowBannerAction;
        Destroy(gameObject);
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;

        settingPanel.RenderPanel(true);
    }


    /// <summary>
    /// Pops itself first, so the stack stays in step; ClickMask pops before calling Hide instead.
    /// </summary>
    public virtual void OnClickBack()
    {
        settingPanel.AddSubPanel2Stack(this, false);
        Hide();
    }

    protected virtual void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }
        // Orientation values up to 2 get the portrait layout; higher values get landscape with
        // 50-unit side insets.
        if (DeviceChange.orientation <= 2)
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);

            BottomRect.anchoredPosition = new Vector2(0, 10);

            BgRect.offsetMin = new Vector2(0, 130);

            if (ADController.Init.IsBannerLoaded)
            {
                ShowBannerAction(true);
            }

            TopRect.anchoredPosition = new Vector2(0, -45);
            BgRect.offsetMax = new Vector2(0, -105);

            ContentRect.offsetMin = new Vector2(0, ContentRect.offsetMin.y);

            ContentRect.offsetMax = new Vector2(0, ContentRect.offsetMax.y);

            if (GameHelper.CheckLongScreen())
            {
                TopRect.anchoredPosition = new Vector2(0, -85);
                BgRect.offsetMax = new Vector2(0, -145);
            }


        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            BottomRect.anchoredPosition = new Vector2(0,10);
            BgRect.offsetMin = new Vector2(0, 130);

            TopRect.anchoredPosition = new Vector2(0, -45);
            BgRect.offsetMax = new Vector2(0, -105);

            ContentRect.offsetMin = new Vector2(50, ContentRect.offsetMin.y);

            ContentRect.offsetMax = new Vector2(-50, ContentRect.offsetMax.y);

            ShowBannerAction(false);
            ShowBannerAction(false);
        }

        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

}
