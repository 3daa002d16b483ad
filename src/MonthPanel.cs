/*
 * Month picker shown over the daily challenge screen. Awake hides DailyChallengePanel, and Hide
 * destroys this panel and renders that screen again. Show writes the current year, initialises
 * each month item, registers the back key and subscribes to orientation changes. The orientation
 * handler lays out a portrait or landscape grid and makes the panel visible only on its first run
 * after Show.
 */
using Assets.Scripts;
using Assets.Scripts.Component.Page;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonthPanel : MonoBehaviour
{
    public static MonthPanel Instance;

    public Transform Panel;

    public List<MonthItem> MonthItemList;

    public RectTransform TopTransform;

    public RectTransform PanelRect;
    public Text YearText;

    public GridLayoutGroup MonthItemGrid;
    public ScrollRect ScrollCtrl;

    bool firstshow = false;
    CanvasScaler UICanvasScaler;
    private Vector3 firstPos = Vector3.zero;
    void Awake()
    {
        Instance = this;

        // The null check lets the month panel open even when no challenge panel exists.
        if (DailyChallengePanel.Instance != null)
            DailyChallengePanel.Instance.RenderPanel(false);
    }

    public void Show()
    {
        this.YearText.text = TimeManager.Init.Now().Year.ToString();
        firstPos = MonthItemList[0].transform.localPosition;

        for (int i = 0; i < MonthItemList.Count; i++)
            MonthItemList[i].Init();

        BackKeyManager.Init.ReceiveDelegateArgsFunc("MonthPanel", OnBackKeyPressed, false);
        firstshow = true;
        // Hidden first so that the handler called below applies its layout before the panel is
        // activated.
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = gameObject.GetComponent<CanvasScaler>();
        }
        
        // Orientation values up to PortraitUpsideDown in Unity's enum count as portrait; landscape
        // and any higher value take the else branch.
        if (DeviceChange.orientation <= (int)ScreenOrientation.PortraitUpsideDown)
        {
            ScrollCtrl.vertical = true;
            
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            // Portrait shows three months per row and scrolls vertically; landscape shows six per
            // row with vertical scrolling turned off.
            MonthItemGrid.constraintCount = 3;
            MonthItemGrid.spacing = new Vector2(24, 65);
            

            TopTransform.anchoredPosition = new Vector2(0,-45);
            
            // On long screens the header moves from -45 to -85 and the panel's top edge moves 50
            // units down; landscape resets that inset to 0.
            if (GameHelper.CheckLongScreen())
            {
                TopTransform.anchoredPosition = new Vector2(0, -85);
                PanelRect.offsetMax = new Vector2(0, -50);
            }


        }
        else
        {
            ScrollCtrl.vertical = false;

            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            MonthItemGrid.constraintCount = 6;
            MonthItemGrid.spacing = new Vector2(15, 65);

            TopTransform.anchoredPosition = new Vector2(0,-45);

            PanelRect.offsetMax = new Vector2(0, 0);
        }

        // Only the first run after Show activates the object; later orientation changes only redo
        // the layout.
        if (firstshow)
        {
            gameObject.SetActive(true);

        }
        firstshow = false;
    }

    bool OnBackKeyPressed(string key)
    {
        this.Hide();

        return false;
    }

    public void Hide()
    {
        // Destroy takes effect at the end of the frame, so the cleanup below still runs.
        Destroy(gameObject);
        BackKeyManager.Init.RescindDelegate("MonthPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        if (DailyChallengePanel.Instance != null)
        {
            DailyChallengePanel.Instance.RenderPanel(true);
        }

    }
}
