/*
 * Lets the player choose one of three card faces. The chosen index is stored in
 * CommonSetting.Instance.CardFace, and the SelectImage marker is moved onto the matching entry of
 * CardFaceList. Show registers a back-key handler under "CardFacePanel" and subscribes to
 * orientation changes. Hide removes that handler, refreshes the settings panel and saves the
 * setting before the base hide runs.
 */
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;

using UnityEngine;

public class CardFacePanel : SettingPanelBase
{
    /// <summary>
    /// Set in Awake so that other code can reach the live panel; whichever instance awakens last is
    /// the one stored.
    /// </summary>
    public static CardFacePanel Instance;

    public GameObject SelectImage;

    public System.Collections.Generic.List<GameObject> CardFaceList;

    private void Awake()
    {
        CardFacePanel.Instance = this;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        Refresh();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("CardFacePanel", OnBackKeyPressed, false, 1);
        firstshow = true;
        DeviceChange.OnOrientationChange += this.DeviceChangeOnOnOrientationChange;

        DeviceChangeOnOnOrientationChange();
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    private void Refresh()
    {
        // CardFace is used directly as an index into CardFaceList, so the list needs an entry for
        // every selectable value up to 2. Zeroing localPosition then centres the marker on its new
        // parent.
        SelectImage.transform.SetParent(CardFaceList[CommonSetting.Instance.CardFace].transform);
        SelectImage.transform.localPosition = Vector3.zero;

        if (NewGamePage.Instance != null)
            NewGamePage.Instance.RefreshCardFace();
    }

    public override void Hide()
    {
        BackKeyManager.Init.RescindDelegate("CardFacePanel");

        if (SettingPanel.Instance != null)
            SettingPanel.Instance.Refresh(SettingType.CardFace);

        CommonSetting.Instance.Save();
        base.Hide();
    }

    public void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("CardFacePanel");
    }

    public void OnClick(int index)
    {
        if (Assets.Scripts.GameRoot.Instance != null)
            Assets.Scripts.GameRoot.Instance.PlayOneShot("button_click");
        // Index 0 goes back, 1 to 3 select card faces 0 to 2 and track that choice, and any other
        // index only plays the click sound.
        switch (index)
        {
            case 0:
                OnClickBack();
                break;
            case 1:
                CommonSetting.Instance.CardFace = 0;
                Refresh();
                AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.CardfaceSelect, 0);
                break;
            case 2:
                CommonSetting.Instance.CardFace = 1;
                Refresh();
                AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.CardfaceSelect, 1);
                break;
            case 3:
                CommonSetting.Instance.CardFace = 2;
                Refresh();
                AppsFlyerScript.Init.TrackStyleEvent(GameTrackEvents.CardfaceSelect, 2);
                break;
        }
    }
}
