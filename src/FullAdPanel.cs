/*
 * Shows a full-screen promotion for one recommended game, chosen at random in Start. Show loads
 * its icon from Resources, keeps the panel inactive until the orientation handler has sized the
 * canvas and placed the close button, and registers the back key. Clicking the ad writes 0 under
 * the game's name in PlayerPrefs, opens its Android link and closes the panel. Hide and OnDestroy
 * release the handlers.
 */
using System;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using UnityEngine.UI;

public class FullAdPanel : MonoBehaviour
{
    public static FullAdPanel Instance;

    public Image BtnAdImage;
    private AEAd AEAd;
    public Transform FullAdImage;
    public Transform BtnCloseTransform;

    private bool firstshow;

    private CanvasScaler UICanvasScaler;


    // Use this for initialization

    private void Awake()
    {
        Instance = this;
    }

    public void OnBtnAdClick()
    {
        // Saves right away so the stored value is written to disk before the app hands over to the
        // link.
        PlayerPrefs.SetInt(AEAd.Name, 0);
        PlayerPrefs.Save();

        Application.OpenURL(AEAd.LinkAndroid);
        Hide();
    }

    public void OnBtnCloseClick()
    {
        Hide();
    }

    private void Start()
    {
        // Random.Range over an int length excludes the upper bound, so the index is valid whenever
        // RecommendGames has entries.
        Show(UnityEngine.Random.Range(0, MoreGameConfig.RecommendGames.Length));
    }

    public void Show(int index)
    {
        AEAd = MoreGameConfig.RecommendGames[index];
        // The icon is looked up under Textures/RecommendGame by the ad's Icon name.
        BtnAdImage.sprite = Resources.Load<Sprite>("Textures/RecommendGame/" + AEAd.Icon);
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("FullAdPanel", OnBackKeyPressed);
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = gameObject.GetComponent<CanvasScaler>();
        }

        // Portrait keeps full size with the close button at (320, 477). Landscape uses the
        // 1280x720 resolution, shrinks the image to 0.8 and lowers the button to (320, 321).
        if (DeviceChange.orientation <= 2) //Portrait mode
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);

            FullAdImage.localScale = Vector3.one;
            BtnCloseTransform.localPosition = new Vector3(320, 477, 0);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);

            FullAdImage.localScale = Vector3.one*0.8f;
            BtnCloseTransform.localPosition = new Vector3(320, 321, 0);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public void Hide()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        Destroy(gameObject);
        PopupManager.Instance.IsPopupPanel = false;
    }

    private void OnDestroy()
    {
        // The back key and the orientation handler are released in OnDestroy, so destroying the
        // panel by any route also removes them.
        BackKeyManager.Init.RescindDelegate("FullAdPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }
}
