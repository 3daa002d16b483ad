/*
 * Help screen built on SettingPanelBase; the back key is registered under "HelpPanel" in Show and
 * removed in Hide or when the object is destroyed.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : SettingPanelBase
{
    public static HelpPanel Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("HelpPanel", OnBackKeyPressed, false);
        // With firstshow set, the object is hidden. The inherited orientation handler then runs
        // once right away and again on every later orientation change.
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }
    
    bool OnBackKeyPressed(string key)
    {
        this.Hide();

        return false;
    }
    public override void Hide()
    {
        BackKeyManager.Init.RescindDelegate("HelpPanel");
        base.Hide();
    }

    /// <summary>
    /// Removes the back-key registration even when the object is destroyed without Hide being
    /// called.
    /// </summary>
    void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("HelpPanel");
    }

    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }

        // Index 0 is the back button; any other index only plays the click sound.
        switch(index)
        {
            case 0:
                OnClickBack();
                break;
        }
    }
}
