/*
 * Shows a one-button alert, with either a localized message chosen by AlertStatus or a given
 * string, and closes it on the button or the back key. The instance is created from its prefab on
 * first access and reused afterwards, since Hide only deactivates it. Each Show deactivates the
 * panel, subscribes to orientation changes and runs the handler once. The handler sets the canvas
 * reference resolution and reactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;

public class AlertPanel : MonoBehaviour
{

    private static AlertPanel _instance;
    /// <summary>
    /// Lazy: the first get loads and instantiates the prefab, and later gets return the same
    /// component until it is destroyed.
    /// </summary>
    public static AlertPanel Instance
    {
        get{
            if (_instance == null) {
                var panel = Instantiate(Resources.Load("Prefabs/AlertPanel")) as GameObject;
                _instance = panel.GetComponent<AlertPanel>();
            }
            return _instance;
        }
    }
    public Transform PanelTransform;
    public Text TitleText;
    private bool firstshow;
    private CanvasScaler UICanvasScaler;

    public void Show(AlertStatus status)
    {
        // A status with no case here leaves the previous text in place.
        switch (status) {
            case AlertStatus.DailyNetFail:
                TitleText.text = Language.LanguageService.Instance.GetFromFile("UI", "Alert.DailyNetFailAlert", string.Empty);
                break;
            case AlertStatus.VegasAlert:
                TitleText.text = Language.LanguageService.Instance.GetFromFile("UI", "Alert.VegasAlert", string.Empty);
                break;
            case AlertStatus.DailyDataError:
                TitleText.text = Language.LanguageService.Instance.GetFromFile("UI", "Alert.DailyDataErrorAlert", string.Empty);
                break;
        }
        BackKeyManager.Init.ReceiveDelegateArgsFunc("AlertPanel", OnBackKeyPressed, false);
        DeviceChangeEvent();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null) {
            UICanvasScaler = base.GetComponent<CanvasScaler>();
        }

        if (DeviceChange.orientation <= 2)
        {

            UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2( 1280f, 720f);
        }

        // firstshow is true only on the pass started by DeviceChangeEvent, so later orientation
        // changes do not reactivate the panel.
        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

    public void Show(string text)
    {
        TitleText.text = text;
        BackKeyManager.Init.ReceiveDelegateArgsFunc("AlertPanel", OnBackKeyPressed, false);
        DeviceChangeEvent();
    }

    private void DeviceChangeEvent()
    {
        firstshow = true;
        gameObject.SetActive(false);
        // Unsubscribed first, so several Shows without a Hide keep one subscription.
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private bool OnBackKeyPressed(string args)
    {
        OnClick(0);
        return false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        BackKeyManager.Init.RescindDelegate("AlertPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Drops the subscription if the object is destroyed without Hide being called.
    /// </summary>
    private void OnDestroy()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index)
    {
        if (GameRoot.Instance != null) {
            GameRoot.Instance.PlayOneShot("button_click");
        }

        // Only index 0 closes the panel; any other index just plays the click sound.
        switch (index)
        {
            case 0:
                Hide();
                break;
        }

    }
}
