/*
 * Shows the native ad held by AdmobNativeManager inside a UI panel. Awake takes the manager's
 * current ad. InitNativeAd renders it if the manager reports it loaded; otherwise it asks the
 * manager for a new one, reports failure through NativeFailed and hides the panel.
 * RenderUnifiedNative fills each assigned UI element from the ad, gives it a BoxCollider matching
 * its rect, and registers it with the ad; an element whose asset is missing is hidden.
 * CancelAllRaycast and RestoreChangedRaycastItem switch raycast targets across the whole scene,
 * recording what was changed so it can be switched back.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class AdmobNativeItem : MonoBehaviour
{
    /// <summary>
    /// Copied from the manager in Awake and fetched again in RenderUnifiedNative only while null.
    /// When the manager clears its ad, it nulls its own field but not this one.
    /// </summary>
    private UnifiedNativeAd ab_NativeAd;
    /// <summary>
    /// Invoked with NativeType.Admob and this item's PlacementType. NativeFailed fires from
    /// InitNativeAd when nothing was rendered; NativeSuccessed fires at the end of
    /// RenderUnifiedNative.
    /// </summary>
    public Action<NativeType, NativeRequestType> NativeFailed;
    public Action<NativeType, NativeRequestType> NativeSuccessed;

    private Texture2D mainImageTexture;

    [Header("Common:")]
    public NativeRequestType PlacementType;

    [Header("Text:")]
    public Text TitleText;
    public Text DescText;

    [Header("Icon:")]
    public Image IconImage;

    [Header("MainImage:")]
    public Image MainImage;

    [Header("Buttons:")]
    public Text CallToAction;
    /// <summary>
    /// The call-to-action collider and ad registration go on this rect's GameObject, not on the
    /// CallToAction text, so both must be assigned when CallToAction is set.
    /// </summary>
    public RectTransform CallToActionButtonRect;

    [Header("AdChoices")]
    public Image AdChoicesImg;

    [Header("Advertiser")]
    public Text AdvertiserText;

    /// <summary>
    /// Activated only after a successful render. It is deactivated on failure and by HideNativeAd.
    /// </summary>
    public GameObject AdContainer;

    public Action CloseAction;

    private Image[] allImageInScene;
    private Text[] allTextInScene;

    /// <summary>
    /// Graphics that CancelAllRaycast leaves clickable. AddBesideGraphic appends to this list, so
    /// it must already exist.
    /// </summary>
    public List<MaskableGraphic> BesideGraphicInScene;
    /// <summary>
    /// These hold only the graphics that CancelAllRaycast switched off. Graphics that were already
    /// non-raycast are therefore not switched on by the restore.
    /// </summary>
    private List<Image> restoreChangedImageInScene;
    private List<Text> restoreChangedTextInScene;

    /// <summary>
    /// Reads AdmobNativeManager.Instance, so the manager's Awake must have run first. The ad may
    /// still be null here if loading has not finished.
    /// </summary>
    public void Awake()
    {
        ab_NativeAd = AdmobNativeManager.Instance.GetNativeAd();

        restoreChangedImageInScene = new List<Image>();
        restoreChangedTextInScene = new List<Text>();
    }

    public void HideNativeAd()
    {
        AdContainer.SetActive(false);
    }

    /// <summary>
    /// Rendering happens only when ads are not removed and an ad is loaded. A new request is
    /// started when ads are allowed but not loaded; that call still counts as a failure now, so a
    /// later InitNativeAd is needed to show the ad once it arrives.
    /// </summary>
    public void InitNativeAd()
    {
        Debug.Log("AdmobNativeItem: InitNativeAd");

        var result = false;

        if (!Assets.Scripts.Data.PlayerData.Instance.RemvoeAd)
        {
            if (AdmobNativeManager.Instance.CheckNativeAdLoaded())
            {
                RenderUnifiedNative();
                result = true;
            }
            else
            {
                AdmobNativeManager.Instance.RequestNativeAd();
            }
        }

        if (!result)
        {
            if (NativeFailed != null)
                NativeFailed(NativeType.Admob, PlacementType);

            AdContainer.SetActive(false);
        }
    }

    public void CloseParentPanel()
    {
        if (CloseAction != null)
            CloseAction();
    }

    /// <summary>
    /// Null entries are skipped. Duplicates are not checked.
    /// </summary>
    public void AddBesideGraphic(List<MaskableGraphic> otherBesideGraphic)
    {
        for (var i = 0; i < otherBesideGraphic.Count; i++)
        {
            if (otherBesideGraphic[i] != null)
                BesideGraphicInScene.Add(otherBesideGraphic[i]);
        }
    }

    /// <summary>
    /// Disables raycastTarget on every Image and Text that FindObjectsOfType returns, then
    /// re-enables the beside graphics. After this, only those graphics and any non-Image, non-Text
    /// graphics still receive clicks.
    /// </summary>
    private void CancelAllRaycast()
    {
        Debug.Log("Cancel Raycast");

        allImageInScene = FindObjectsOfType<Image>();
        for (var i = 0; i < allImageInScene.Length; i++)
        {
            if (allImageInScene[i] != null)
            {
                if (allImageInScene[i].raycastTarget)
                {
                    restoreChangedImageInScene.Add(allImageInScene[i]);
                    allImageInScene[i].raycastTarget = false;
                }
            }
        }

        allTextInScene = FindObjectsOfType<Text>();
        for (var i = 0; i < allTextInScene.Length; i++)
        {
            if (allTextInScene[i] != null)
            {
                if (allTextInScene[i].raycastTarget)
                {
                    restoreChangedTextInScene.Add(allTextInScene[i]);
                    allTextInScene[i].raycastTarget = false;
                }
            }
        }

        // Runs after the disabling passes, so a listed graphic that was just switched off ends up
        // enabled again. It also remains in a restore list.
        if (BesideGraphicInScene != null)
        {
            for (var i = 0; i < BesideGraphicInScene.Count; i++)
            {
                if (BesideGraphicInScene[i] != null)
                {
                    BesideGraphicInScene[i].raycastTarget = true;
                }
            }
        }
    }

    /// <summary>
    /// Entries destroyed since they were recorded compare equal to null under Unity's equality and
    /// are skipped.
    /// </summary>
    public void RestoreChangedRaycastItem()
    {
        Debug.Log("Restore Raycast");

        if (PlacementType != NativeRequestType.GameOver)
            return;

        if (restoreChangedImageInScene != null)
        {
            for (var i = 0; i < restoreChangedImageInScene.Count; i++)
            {
                if (restoreChangedImageInScene[i] != null)
                {
                    restoreChangedImageInScene[i].raycastTarget = true;
                }
            }
        }

        if (restoreChangedTextInScene != null)
        {
            for (var i = 0; i < restoreChangedTextInScene.Count; i++)
            {
                if (restoreChangedTextInScene[i] != null)
                {
                    restoreChangedTextInScene[i].raycastTarget = true;
                }
            }
        }
    }

    private void RenderUnifiedNative()
    {
        if (ab_NativeAd == null)
        {
            ab_NativeAd = AdmobNativeManager.Instance.GetNativeAd();
        }

        // Only logs. Rendering continues with whatever value the field holds.
        if (ab_NativeAd == null)
        {
            Debug.Log("ab_NativeAd is null");
            Debug.Log(ab_NativeAd);
        }

        // Each asset block follows the same order: activate the element, ensure it has a
        // BoxCollider sized to its rect, fill it from the ad, then hide it or register it.
        if (AdChoicesImg != null)
        {
            if (!AdChoicesImg.gameObject.activeSelf)
                AdChoicesImg.gameObject.SetActive(true);

            var icBoxCollider = AdChoicesImg.gameObject.GetComponent<BoxCollider>();
            if (icBoxCollider == null)
            {
                icBoxCollider = AdChoicesImg.gameObject.AddComponent<BoxCollider>();
            }
            icBoxCollider.size = AdChoicesImg.rectTransform.sizeDelta;
            // The first assignment converts the Vector2 sizeDelta with z = 0; this line sets the
            // depth to 1. For example, a sizeDelta of (200, 80) gives a collider size of (200, 80,
            // 1).
            icBoxCollider.size = new Vector3(icBoxCollider.size.x, icBoxCollider.size.y, 1);

            // With no logo texture, the AdChoices element is hidden and not registered.
            var adTexture = ab_NativeAd.GetAdChoicesLogoTexture();
            if (adTexture == null)
            {
                AdChoicesImg.gameObject.SetActive(false);
            }
            else
            {
                AdChoicesImg.sprite = CreateSprite(adTexture);
                ab_NativeAd.RegisterAdChoicesLogoGameObject(AdChoicesImg.gameObject);
            }
        }

        if (AdvertiserText != null)
        {
            if (!AdvertiserText.gameObject.activeSelf)
                AdvertiserText.gameObject.SetActive(true);

            var avBoxCollider = AdvertiserText.gameObject.GetComponent<BoxCollider>();
            if (avBoxCollider == null)
            {
                avBoxCollider = AdvertiserText.gameObject.AddComponent<BoxCollider>();
            }
            avBoxCollider.size = AdvertiserText.rectTransform.sizeDelta;
            avBoxCollider.size = new Vector3(avBoxCollider.size.x, avBoxCollider.size.y, 1);

            AdvertiserText.text = ab_NativeAd.GetAdvertiserText();
            // An empty advertiser string hides the element and skips registration.
            if (String.IsNullOrEmpty(AdvertiserText.text))
            {
                AdvertiserText.gameObject.SetActive(false);
            }
            else
            {
                ab_NativeAd.RegisterAdvertiserTextGameObject(AdvertiserText.gameObject);
            }
        }

        if (MainImage != null)
        {
            if (!MainImage.gameObject.activeSelf)
                MainImage.gameObject.SetActive(true);

            var miBoxCollider = MainImage.gameObject.GetComponent<BoxCollider>();
            if (miBoxCollider == null)
            {
                miBoxCollider = MainImage.gameObject.AddComponent<BoxCollider>();
            }
            miBoxCollider.size = MainImage.rectTransform.sizeDelta;
            miBoxCollider.size = new Vector3(miBoxCollider.size.x, miBoxCollider.size.y, 1);

            // Only the first image from the ad is used for the main image; an ad without one
            // hides it.
            var texture = ab_NativeAd.GetImageTextures().FirstOrDefault();

            if (texture != null)
            {
                MainImage.sprite = CreateSprite(texture);
                ab_NativeAd.RegisterImageGameObjects(new List<GameObject> { MainImage.gameObject });
            }
            else
            {
                Debug.Log("MainImage is null");
                MainImage.gameObject.SetActive(false);
            }
        }

        if (IconImage != null)
        {
            if (!IconImage.gameObject.activeSelf)
                IconImage.gameObject.SetActive(true);

            var icBoxCollider = IconImage.gameObject.GetComponent<BoxCollider>();
            if (icBoxCollider == null)
            {
                icBoxCollider = IconImage.gameObject.AddComponent<BoxCollider>();
            }
            icBoxCollider.size = IconImage.rectTransform.sizeDelta;
            icBoxCollider.size = new Vector3(icBoxCollider.size.x, icBoxCollider.size.y, 1);

            // Without an icon texture, the ad's first image is used instead and registered as an
            // image object rather than an icon. If there is no image either, the icon is hidden.
            var texture = ab_NativeAd.GetIconTexture();

            if (texture == null)
            {
                texture = ab_NativeAd.GetImageTextures().FirstOrDefault();
                if (texture != null)
                {
                    IconImage.sprite = CreateSprite(texture);
                    ab_NativeAd.RegisterImageGameObjects(new List<GameObject> { IconImage.gameObject });
                }
                else
                {
                    IconImage.gameObject.SetActive(false);
                }
            }
            else
            {
                IconImage.sprite = CreateSprite(texture);
                ab_NativeAd.RegisterIconImageGameObject(IconImage.gameObject);
            }
        }

        // Unlike the blocks above, the title and body are neither force-activated nor hidden. They
        // are registered even when their text is empty.
        if (TitleText != null)
        {
            var tBoxCollider = TitleText.gameObject.GetComponent<BoxCollider>();
            if (tBoxCollider == null)
            {
                tBoxCollider = TitleText.gameObject.AddComponent<BoxCollider>();
            }
            tBoxCollider.size = TitleText.rectTransform.sizeDelta;
            tBoxCollider.size = new Vector3(tBoxCollider.size.x, tBoxCollider.size.y, 1);

            TitleText.text = ab_NativeAd.GetHeadlineText();
            ab_NativeAd.RegisterHeadlineTextGameObject(TitleText.gameObject);
        }

        if (DescText != null)
        {
            var dBoxCollider = DescText.gameObject.GetComponent<BoxCollider>();
            if (dBoxCollider == null)
            {
                dBoxCollider = DescText.gameObject.AddComponent<BoxCollider>();
            }
            dBoxCollider.size = DescText.rectTransform.sizeDelta;
            dBoxCollider.size = new Vector3(dBoxCollider.size.x, dBoxCollider.size.y, 1);

            DescText.text = ab_NativeAd.GetBodyText();
            ab_NativeAd.RegisterBodyTextGameObject(DescText.gameObject);
        }

        if (CallToAction != null)
        {
            var cBoxCollider = CallToActionButtonRect.gameObject.GetComponent<BoxCollider>();
            if (cBoxCollider == null)
            {
                cBoxCollider = CallToActionButtonRect.gameObject.AddComponent<BoxCollider>();
            }
            // Sized from the button rect itself, since this object is a RectTransform rather than
            // a graphic.
            cBoxCollider.size = CallToActionButtonRect.sizeDelta;
            cBoxCollider.size = new Vector3(cBoxCollider.size.x, cBoxCollider.size.y, 1);

            CallToAction.text = ab_NativeAd.GetCallToActionText();
            // The registration result is only logged. Rendering continues whether or not it
            // succeeded.
            var isRegisterCallToAction = ab_NativeAd.RegisterCallToActionGameObject(CallToActionButtonRect.gameObject);
            Debug.Log("register callToAction: " + isRegisterCallToAction);
        }

        // The success callback runs before the container is shown.
        if (NativeSuccessed != null)
            NativeSuccessed(NativeType.Admob, PlacementType);

        AdContainer.SetActive(true);
    }

    private Sprite CreateSprite(Texture2D texture)
    {
        // Builds a sprite over the full texture with a centred pivot. For example, a 256x128
        // texture gives the rect (0, 0, 256, 128).
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
