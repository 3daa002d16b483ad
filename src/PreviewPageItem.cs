/*
 * Shows a preview of the chosen background, card back and five card faces, and lays them out for
 * the current screen orientation. Either InitPreview overload fills the images, registers a
 * back-key handler and subscribes to orientation changes, then applies the layout once straight
 * away. Hide undoes the registration and subscription and clears both callbacks. ClickBack and
 * ClickSet hand control to the caller's callbacks, and ClickBack falls back to Hide when no back
 * callback is set.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PreviewPageItem : MonoBehaviour
{
    public GameObject PreviewItem;

    public RectTransform PreviewCardsRect;

    public RectTransform PreviewCardbackRect;

    public Image PreviewCardbackImg;

    public Image PreviewBgImg;

    public Image[] PreviewCardImg;

    public Action SetThemeAction;

    public Action BackAction;

    public RectTransform SetBtn;

    public RectTransform BackBtn;

    /// <summary>
    /// Background index used by every layout pass; each InitPreview overload sets it before the
    /// first layout.
    /// </summary>
    int curBgIndex = -1;

    bool curShowSet = true;

    /// <summary>
    /// Orientation values up to 2 take the first layout; any higher value takes the second. The
    /// second layout moves the cards left to (-100, 50) and the card back right to (350, 50), so
    /// they sit side by side.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        if (DeviceChange.orientation <= 2)
        {
            PreviewBgImg.sprite = WorldmapManager.Instance.GetBackgroundSprite(curBgIndex, false);
            // The tint is applied only when the colour table has an entry at this index, so higher
            // indices keep the image's current colour.
            if (curBgIndex < GameConfig.BackgroundColor.Length) { PreviewBgImg.color = GameConfig.BackgroundColor[curBgIndex]; }
            PreviewCardsRect.anchoredPosition = new Vector2(0, 0);
            PreviewCardbackRect.anchoredPosition = new Vector2(0, 250);
            // Only the first layout makes this call here, so in that layout InitPreview triggers
            // it twice.
            ADController.Init.LoadLevelCheck(false);
        }
        else
        {
            PreviewBgImg.sprite = WorldmapManager.Instance.GetBackgroundSprite(curBgIndex, true);
            if (curBgIndex < GameConfig.BackgroundColor.Length) { PreviewBgImg.color = GameConfig.BackgroundColor[curBgIndex]; }
            PreviewCardsRect.anchoredPosition = new Vector2(-100, 50);
            PreviewCardbackRect.anchoredPosition = new Vector2(350, 50);
        }
    }

    /// <summary>
    /// Previews the background stored in the saved settings.
    /// </summary>
    public void InitPreview(bool showSet = true)
    {
        curBgIndex = CommonSetting.Instance.Background;
        BackKeyManager.Init.ReceiveDelegateArgsFunc("PreviewPageItem", OnBackKeyPressed);
        // Unsubscribed first, so a second call without Hide in between keeps one handler.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        curShowSet = showSet;
        if (SetBtn != null)
        {
            SetBtn.gameObject.SetActive(curShowSet);
            // With the set button hidden, the back button is centred horizontally and keeps its
            // vertical position.
            if (!curShowSet) { BackBtn.anchoredPosition = new Vector2(0, BackBtn.anchoredPosition.y); }
        }
        

        PreviewItem.SetActive(true);

        PreviewCardbackImg.sprite = Res.SpriteGet("GameScreen", "bg_cardback_" + CommonSetting.Instance.CardBack);
        // The card face setting indexes both tables, so each table needs an entry for it.
        string cardHead = Config.CardFaceHead[CommonSetting.Instance.CardFace];
        string cardDir = Config.CardDir[CommonSetting.Instance.CardFace];
        // Sprite names are the face prefix plus a suffix, so a prefix "p" loads "p_s1", "p_s13",
        // "p_s12", "p_s11" and "p_s10". PreviewCardImg needs at least five entries.
        PreviewCardImg[0].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s1", cardHead));
        PreviewCardImg[1].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s13", cardHead));
        PreviewCardImg[2].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s12", cardHead));
        PreviewCardImg[3].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s11", cardHead));
        PreviewCardImg[4].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s10", cardHead));

        ADController.Init.LoadLevelCheck(false);
    }

    /// <summary>
    /// Previews the given background index instead of the saved one. Unlike the other overload, it
    /// uses SetBtn without a null check, so SetBtn must be assigned.
    /// </summary>
    public void InitPreview(int backgroundIndex, bool showSet = true)
    {
        Debug.Log("show preview: " + backgroundIndex);
        curBgIndex = backgroundIndex;
        BackKeyManager.Init.ReceiveDelegateArgsFunc("PreviewPageItem", OnBackKeyPressed);
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();

        PreviewItem.SetActive(true);
        curShowSet = showSet;
        SetBtn.gameObject.SetActive(curShowSet);
        if (!curShowSet) { BackBtn.anchoredPosition = new Vector2(0, BackBtn.anchoredPosition.y); }

        PreviewCardbackImg.sprite = Res.SpriteGet("GameScreen", "bg_cardback_" + CommonSetting.Instance.CardBack);
        string cardHead = Config.CardFaceHead[CommonSetting.Instance.CardFace];
        string cardDir = Config.CardDir[CommonSetting.Instance.CardFace];
        PreviewCardImg[0].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s1", cardHead));
        PreviewCardImg[1].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s13", cardHead));
        PreviewCardImg[2].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s12", cardHead));
        PreviewCardImg[3].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s11", cardHead));
        PreviewCardImg[4].sprite = Res.SpriteGet(cardDir, string.Format("{0}_s10", cardHead));
        ADController.Init.LoadLevelCheck(false);
    }

    /// <summary>
    /// The back key does the same as the on-screen back button.
    /// </summary>
    bool OnBackKeyPressed(string key)
    {
        ClickBack();
        return false;
    }

    public void Hide()
    {
        // Uses the same key as the InitPreview registration, so only this page's handler is
        // removed.
        BackKeyManager.Init.RescindDelegate("PreviewPageItem");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        PreviewItem.SetActive(false);
        // Callbacks are cleared, so the caller must set them again for the next preview.
        BackAction = null;
        SetThemeAction = null;
    }

    /// <summary>
    /// Removes the handler from the static event, so it does not outlive this object.
    /// </summary>
    private void OnDestroy()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void ClickBack()
    {
        if (BackAction != null) BackAction();
        else Hide();
    }

    public void ClickSet()
    {
        if (SetThemeAction != null) SetThemeAction();
    }

    /// <summary>
    /// Clears the callbacks only and leaves the page visible and subscribed.
    /// </summary>
    public void Clean()
    {
        SetThemeAction = null;
        BackAction = null;
    }
}
