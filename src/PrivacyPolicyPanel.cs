/*
 * Implements a settings sub-panel. Show registers the back key, subscribes to orientation changes
 * and relies on the inherited firstshow flag and handler to reactivate it. Hide removes the
 * back-key handler before running the base Hide.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Language;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0618
public class PrivacyPolicyPanel : SettingPanelBase
{
    public static PrivacyPolicyPanel Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("PrivacyPolicyPanel", this.OnBackKeyPressed);
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public override void Hide()
    {
        BackKeyManager.Init.RescindDelegate("PrivacyPolicyPanel");

        base.Hide();
    }

    public void OnDestroy()
    {
        // Also removes the back-key handler when the object is destroyed without Hide having run.
        BackKeyManager.Init.RescindDelegate("PrivacyPolicyPanel");
    }

    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
            GameRoot.Instance.PlayOneShot("button_click");
        switch (index)
        {
            case 0:
                // Index 0 hands off to the base class's OnClickBack.
                OnClickBack();
                break;
        }
    }
}
