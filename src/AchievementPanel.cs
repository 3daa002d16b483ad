/*
 * Builds the achievement grid, with one instantiated item per entry in
 * ArchieveManager.Instance.ArchieveItemArr. It greys badges that are not yet unlocked and shows
 * the unlocked count in the title. Show must run first: it fills the grid, which sets
 * archieveItemCount, and only then runs the orientation handler. That handler sizes Content from
 * the count and switches the grid between 3 columns in portrait and 5 in landscape. SetScrollPos
 * uses the same column counts and the stored content length to scroll to an item's row. Hide
 * destroys the panel, drops the back-key and orientation hooks, and brings the settings panel
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Page;
using System.Linq;
using DG.Tweening;
using Language;

public class AchievementPanel : MonoBehaviour
{
    public GridLayoutGroup ArchieveItemGrid;
    public RectTransform Content;
    public RectTransform TopRect;
    public RectTransform PanelRect;
    public GameObject ArchieveItem;
    public RectTransform ItemInfoPanel;
    public Text ItemInfoText;
    public List<ArchieveUIItem> ArchieveItemList;
    public Material GreyEffectMat;

    public GameObject RootPanel;
    public RectTransform UnlockItemRect;
    public Image UnlockBadgeImg;
    private int archieveItemCount;
    /// <summary>
    /// Index of the item whose info panel is open, or -1 when none is open; ShowItemInfo compares
    /// against it to toggle the panel.
    /// </summary>
    private int InfoIndex = -1;
    /// <summary>
    /// Content height last set by ResetContentLength; SetScrollPos caps the scroll position against
    /// it, so it must be set before any scroll.
    /// </summary>
    private float curContentLength;
    public Text TitleText;
    private Canvas panelCanvas;
    /// <summary>
    /// Set by Show so that the first orientation pass also activates the panel; the handler clears
    /// it after that pass.
    /// </summary>
    private bool firstshow;
    private CanvasScaler UICanvasScaler;

    void Awake()
    {
        // The panel's Canvas, if it has one, renders through the main page's camera; Awake also
        // hides the settings panel and the main canvas while this panel is up.
        panelCanvas = transform.GetComponent<Canvas>();
        if (panelCanvas != null)
        {
            transform.GetComponent<Canvas>().worldCamera = NewGamePage.Instance.MainCamera;
        }

        if (SettingPanel.Instance != null)
        {
            SettingPanel.Instance.RenderPanel(false);
        }

        if (NewGamePage.Instance != null)
        {
            NewGamePage.Instance.RenderMainCanvas(false);
        }
    }

    public void Show()
    {
        BackKeyManager.Init.ReceiveDelegateArgsFunc("ArchievePanel", OnBackKeyPressed, false);
        firstshow = true;
        // Must come before the orientation call below, because ResetContentLength reads the item
        // count that this call sets.
        InitArchieveItem();
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        // Runs the layout once now instead of waiting for an orientation event.
        DeviceChangeOnOnOrientationChange();
        PlayerData.Instance.UncheckArchieve = false;
        if (SettingPanel.Instance != null) {
            SettingPanel.Instance.Refresh(SettingType.Archievement);
        }
        NewGamePage.Instance.RefreshSettingRedPoint();
    }

    public void ShowWithIndex(int index)
    {
        Show();
        // Scrolls after Show so that the content length it caps against is already set.
        SetScrollPos(index);
    }

    public void ShowWithUnlockEffect()
    {
        // Hidden so that only the unlock overlay shows at first; StartAllUnlockEffect turns the
        // panel back on.
        RootPanel.SetActive(false);
        Show();
        List<int> unlockindexlist = ArchieveManager.Instance.GetAllUnlockIndex();
        for (int i = 0; i < unlockindexlist.Count; i++)
        {
            // Newly unlocked badges stay grey until their unlock animation lands on them.
            ArchieveItemList[unlockindexlist[i]].BadgeImage.material = GreyEffectMat;
        }

        StartCoroutine(StartAllUnlockEffect(unlockindexlist.Count));
    }

    /// <summary>
    /// Plays one unlock animation per badge, about 3 seconds each by the waits below. The overlay
    /// badge scales to 1.5 from the centre, and the panel appears after 1.5 s. The overlay then
    /// shrinks back and flies onto the badge's grid slot, where it is hidden and the grey material
    /// is cleared. The index comes from GetUnlockIndex on each pass, not from the list that
    /// ShowWithUnlockEffect built.
    /// </summary>
    public IEnumerator StartAllUnlockEffect(int count)
    {
        for (int i = 0; i < count; i++)
        {
            int index = ArchieveManager.Instance.GetUnlockIndex();
            SetScrollPos(index);
            UnlockBadgeImg.sprite = ArchieveManager.Instance.GetBadgeImage(index);
            UnlockItemRect.localScale = Vector3.zero;
            UnlockItemRect.anchoredPosition = Vector3.zero;
            UnlockItemRect.gameObject.SetActive(true);
            // SetUpdate(true) lets this scale run even when Time.timeScale is 0, while the
            // WaitForSeconds pauses below use scaled time.
            UnlockItemRect.DOScale(new Vector3(1.5f,1.5f,1), 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
            yield return new WaitForSeconds(1.5f);
            RootPanel.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            UnlockItemRect.transform.DOScale(new Vector3(1,1,1), 0.5f);
            UnlockItemRect.transform.DOMove(ArchieveItemList[index].BadgeImage.transform.position, 0.5f).OnComplete(
                ()=>
                {
                    UnlockItemRect.gameObject.SetActive(false);
                    ArchieveItemList[index].BadgeImage.material = null;
                }
                );
            yield return new WaitForSeconds(1);
        }

    }

     /// <summary>
     /// Scrolls Content so the item's row sits at the top, capped so the view does not run past the
     /// end. Example in portrait on a normal screen with 10 items: the content is 1310 high, so the
     /// cap is 1310 - 1075 = 235. Index 7 is row 2, which gives 580, so the result is 235.
     /// </summary>
     public void SetScrollPos(int index)
     {
         float positionY;
         float extraHeight = 0;
         if (DeviceChange.orientation<=2) //竖屏
         {
             if (NewGamePage.Instance.IsLongScreen)
             {
                 // Extra height of a long portrait screen in 720-wide reference units, less 40;
                 // for example, 1080x2340 gives 1560 - 1280 = 280, and then 240.
                 extraHeight = (Screen.height*720f/Screen.width) - 1280f;
                 extraHeight = extraHeight - 40;
             }
             int rowindex = index/3;
             Debug.Log("Max: "+(curContentLength - (1075 + extraHeight)));
             positionY = Mathf.Min(rowindex*290,curContentLength - (1075 + extraHeight));
         }
         else
         {
             if (NewGamePage.Instance.IsWideScreen)
             {
                 // Same measure for wide landscape screens, in 1280-wide units and without the 40
                 // deduction.
                 extraHeight = (Screen.height*1280f/Screen.width) - 720f;
             }
             // The landscape grid has 5 columns, matching the constraint count set in the
             // orientation handler.
             int rowindex = index / 5;
             Debug.Log("Max: " + (curContentLength - (515 +extraHeight)));
             positionY = Mathf.Min(rowindex*290, curContentLength - (515 + extraHeight));
         }
         Debug.Log("posY: " + positionY);
         Content.anchoredPosition = new Vector2(0,positionY);
     }

    public void InitArchieveItem()
    {
        int unlockcount = 0;

        for (int i = 0; i < ArchieveManager.Instance.ArchieveItemArr.Length; i++)
        {
            // Items are added in array order, so ArchieveItemList[i] is item i;
            // CheckUnlockArchieve below relies on that order and on the list starting empty.
            ArchieveUIItem item = Instantiate(ArchieveItem,ArchieveItemGrid.transform).GetComponent<ArchieveUIItem>();
            // Progress fraction; for example, 3 of a target of 10 gives 0.3, and the cast keeps
            // the division from truncating to 0.
            float fillvalue = (float)PlayerData.Instance.ArchieveProcessList[i]/ArchieveManager.Instance.ArchieveItemArr[i].Value;
            ArchieveItemList.Add(item);
            item.Init(i,
                ArchieveManager.Instance.GetBadgeImage(i),
                LanguageService.Instance.GetFromFile("UI", "Achievements.T" + i, string.Empty),
                fillvalue
            );
            // Clicking an item toggles its info panel through ShowItemInfo.
            item.ClickAction = ShowItemInfo;
            CheckUnlockArchieve(i);
            if (PlayerData.Instance.ArchieveUnlockedList[i])
            {
                unlockcount++;
            }
       }
      
        TitleText.text = string.Format("{0}({1}/{2})", LanguageService.Instance.GetFromFile("UI", "Achievements.Badges", string.Empty),unlockcount,ArchieveManager.Instance.ArchieveItemArr.Length);
        archieveItemCount = ArchieveItemList.Count;
    }

    public void CheckUnlockArchieve(int index)
    {
        if (!PlayerData.Instance.ArchieveUnlockedList[index])
        {
            ArchieveItemList[index].BadgeImage.material = GreyEffectMat;
        }
    }

    /// <summary>
    /// Clicking the open item closes the panel. Clicking another item moves the single info panel
    /// under that item, resets it to the item's anchor, and fills in the description with progress
    /// such as (3/10).
    /// </summary>
    public void ShowItemInfo(int index)
    {
        if (InfoIndex == index)
        {
            InfoIndex = -1;
            ItemInfoPanel.gameObject.SetActive(false);
        }
        else
        {
            InfoIndex = index;
            ItemInfoPanel.transform.SetParent(ArchieveItemList[index].transform);
            ItemInfoPanel.anchoredPosition = new Vector2(0,0);
            string descStr = string.Format("{0}\n({1}/{2})",
                LanguageService.Instance.GetFromFile("UI", "Achievements.Desc" + index, string.Empty),
                PlayerData.Instance.ArchieveProcessList[index],
                ArchieveManager.Instance.ArchieveItemArr[index].Value);
            ItemInfoText.text = descStr;
            ItemInfoPanel.gameObject.SetActive(true);

        }

    }

    /// <summary>
    /// Recomputes the content length, then sets the reference resolution, grid columns and header
    /// offsets for portrait (orientation 2 or below) or for landscape.
    /// </summary>
    private void DeviceChangeOnOnOrientationChange()
    {
        curContentLength = ResetContentLength();
        if (UICanvasScaler == null) {
            UICanvasScaler = base.gameObject.GetComponent<CanvasScaler>();
        }

        if (DeviceChange.orientation <= 2)
        {

            UICanvasScaler.referenceResolution = new Vector2(720f, 1280f);
            ArchieveItemGrid.constraintCount = 3;
            TopRect.anchoredPosition = new Vector2(0,-45);

            if (GameHelper.CheckLongScreen())
            {
                TopRect.anchoredPosition = new Vector2(0,-85);
                PanelRect.offsetMax = new Vector2(0,-165);
            }
        }
        else
        {

            UICanvasScaler.referenceResolution = new Vector2( 1280f, 720f);
            ArchieveItemGrid.constraintCount = 5;
            TopRect.anchoredPosition = new Vector2(0, -45);
            PanelRect.offsetMax = new Vector2(0, -125);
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
         PopupManager.Instance.IsPopupPanel = false;
         // Destroy takes effect at the end of the frame, so the lines after it still run.
         Destroy(gameObject);
         BackKeyManager.Init.RescindDelegate("ArchievePanel");
         DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
        if (SettingPanel.Instance != null)
        {
            if (!SettingPanel.Instance.IsThisPanelShow)
            {
                SettingPanel.Instance.Show();
            }
            SettingPanel.Instance.RenderPanel(true);
        }else
        {
            // With no settings panel present, one is loaded from its prefab before Show is called
            // on SettingPanel.Instance.
            Instantiate(Resources.Load("Prefabs/SettingPanelIOS"));
            SettingPanel.Instance.Show();
        }
    }

    /// <summary>
    /// Content height is the row count for the current orientation times 290, plus padding. For
    /// example, 10 items in portrait make (9/3)+1 = 4 rows, so 4*290+150 = 1310; in landscape they
    /// make (9/5)+1 = 2 rows, so 630. With 0 items, -1/3 truncates to 0, so one row is still
    /// counted.
    /// </summary>
    public float ResetContentLength()
    {
        float length;
        if (DeviceChange.orientation <= 2)  //竖屏
        {
          int column =  ((archieveItemCount-1)/3 )+ 1;
          length = column * 290 + 150;
          Content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,length);
        }else  //横屏
        {
            int row  = ((archieveItemCount - 1)/5) + 1;
            length = row * 290 + 50;
            Content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,length);
        }
        return length;
    }
}
