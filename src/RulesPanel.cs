/*
 * Shows a rules page built on `SettingPanelBase`. `Show` registers a back-key handler and applies
 * the orientation layout, and both the back key and the back button close the page.
 */
using Assets.Scripts;
using UnityEngine;

public class RulesPanel: SettingPanelBase {

    public static RulesPanel Instance;

	private void Awake()
    {
        Instance = this;
	}

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("RulesPanel", OnBackKeyPressed, false, 1f);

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
        // The handler is removed before the base hide. `OnDestroy` removes it again for a destroy
        // that skips `Hide`.
        BackKeyManager.Init.RescindDelegate("RulesPanel");
        base.Hide();
    }

    public void OnDestroy()
    {
        BackKeyManager.Init.RescindDelegate("RulesPanel");
    }
    public void OnClick(int index)
    {
        if (GameRoot.Instance != null)
        {
            GameRoot.Instance.PlayOneShot("button_click");
        }
        // Only index 0 is handled. Other indices just play the click.
        switch (index)
        {
            case 0://go back
                OnClickBack();
                break;
        }
    }
	
}
