/*
 * A purchase-confirmation panel whose buttons go back, open two external pages, or start buying
 * the product id "removeads" through IAPHelper. Show registers a back-key handler under
 * "ComfirmPurchasePanel" and subscribes to orientation changes. Hide and OnDestroy both remove
 * that handler, so it does not outlive the panel.
 */
using UnityEngine;

public class ComfirmPurchasePanel : SettingPanelBase
{
    public static ComfirmPurchasePanel Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("ComfirmPurchasePanel", OnBackKeyPressed, false, 1);
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += this.DeviceChangeOnOnOrientationChange;

        DeviceChangeOnOnOrientationChange();
    }

    bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public override void Hide()
    {
        BackKeyManager.Init.RescindDelegate("ComfirmPurchasePanel");
        base.Hide();
    }

    public void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("ComfirmPurchasePanel");
    }

    public void OnClick(int index)
    {
        if (Assets.Scripts.GameRoot.Instance != null)
            Assets.Scripts.GameRoot.Instance.PlayOneShot("button_click");
        switch (index)
        {
            case 0:
                OnClickBack();
                break;
            case 1:
                Application.OpenURL("http://privacy.example/");
                break;
            case 2:
                Application.OpenURL("http://terms.example/");
                break;
            // Any exception thrown by Buy is caught and discarded, so the click handler always
            // returns normally and no message is shown.
            case 3:
                try
                {
                    IAPHelper.Instance.Buy("removeads");
                }catch{
                
                }
                break;
        }
    }
}
