/*
 * Shows a paged new-player guide that slides in on Start and displays one step at a time in both a
 * horizontal and a vertical layout. The guide pages through button presses or horizontal swipes.
 * currentIndex is the shared state: ShowStep derives the button states, page dot, step image and
 * tip text for both layouts from it. Orientation changes switch which layout is active and the
 * canvas scaler's reference resolution. Hide slides the guide out, destroys it and clears
 * PopupManager's popup flag.
 */
using System.Collections.Generic;
using DG.Tweening;
using Language;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#pragma warning disable CS0618
public class NewPlayerGuidePanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static NewPlayerGuidePanel Instance;

    public RectTransform RectH, RectV, Rect;
    public CanvasGroup CanvasGroup;

    public Image mask;
    
    public Text TipTextH, TitleTextH, TipTextV, TitleTextV;
    public Button BtnLeftH, BtnRightH, BtnLeftV, BtnRightV;
    public Image SelectPointImageH, SelectPointImageV;
    public Image StepImgH, StepImgV;
    public List<Image> PointListH, PointListV;
    public List<Sprite> StepImgListH;
    /// <summary>
    /// This is a zero-based step index. Tip keys are "Guide" + (index + 1), so index 0 reads Guide1
    /// from the Help file.
    /// </summary>
    private int currentIndex;
    private UnityEngine.UI.CanvasScaler UICanvasScaler;

    void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        mask.color = new Color(0, 0, 0, 0);
        mask.DOFade(0.5f, 0.8f).SetDelay(0.5f);

        // The panel starts off-screen at y -1280 and slides to 0 after a 0.5 s delay, while the
        // mask fades to half-opaque black.
        Rect.localPosition = new Vector3(0, -1280, 0);
        Rect.DOLocalMoveY(0, 0.8f).SetEase(Ease.OutBack).SetDelay(0.5f);

        Show();
    }

    public void Show()
    {
        currentIndex = 0;
        ShowStep();
        BackKeyManager.Init.ReceiveDelegateArgsFunc("NewPlayerGuidePanel", OnBackKeyPressed);
        
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        // Called once directly so the current orientation applies before any change event arrives.
        DeviceChangeOnOnOrientationChange();
    }
    
    private void DeviceChangeOnOnOrientationChange()
    {
        // Both layouts are turned off first, so exactly one ends up active.
        RectV.gameObject.SetActive(false);
        RectH.gameObject.SetActive(false);
        
        if (UICanvasScaler == null)
        {
            UICanvasScaler = this.GetComponent<CanvasScaler>();
        }
        
        if (DeviceChange.orientation <= 2)
        {
            RectV.gameObject.SetActive(true);
            // Matching width against 720 here and height against 720 below makes the 720-unit side
            // drive the scale in both orientations.
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
            UICanvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
            RectH.gameObject.SetActive(true);
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
            UICanvasScaler.matchWidthOrHeight = 1;
        }
    }

    void ShowStep()
    {
        // The first step disables both left buttons and the last step, index PointListH.Count - 1,
        // disables both right buttons.
        if (currentIndex == 0)
        {
            BtnLeftH.interactable = false;
            BtnLeftV.interactable = false;
            BtnRightH.interactable = true;
            BtnRightV.interactable = true;
        }
        else if (currentIndex == PointListH.Count - 1)
        {
            BtnLeftH.interactable = true;
            BtnLeftV.interactable = true;
            BtnRightH.interactable = false;
            BtnRightV.interactable = false;
        }
        else
        {
            BtnLeftH.interactable = true;
            BtnLeftV.interactable = true;
            BtnRightV.interactable = true;
            BtnRightH.interactable = true;
        }

        if (currentIndex > PointListH.Count) return;
        // The selection marker is reparented under the current dot, and a zero local position
        // centres it on that dot.
        SelectPointImageH.transform.SetParent(PointListH[currentIndex].transform);
        SelectPointImageV.transform.SetParent(PointListV[currentIndex].transform);
        SelectPointImageH.transform.localPosition = Vector3.zero;
        SelectPointImageV.transform.localPosition = Vector3.zero;
        StepImgH.sprite = StepImgListH[currentIndex];
        StepImgV.sprite = StepImgListH[currentIndex];
        TipTextH.text = LanguageService.Instance.GetFromFile("Help", "Guide" + (currentIndex + 1));
        TipTextV.text = LanguageService.Instance.GetFromFile("Help", "Guide" + (currentIndex + 1));
        UpdateSkipUnderLine();
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    public void Hide()
    {
        // The slide-out runs on unscaled time and destroys the object after 0.8 s. The back key
        // and orientation handlers are removed at once, so a second back press during the slide
        // does not reach this panel.
        Rect.DOLocalMoveY(-1280, 0.8f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            Destroy(gameObject);
            PopupManager.Instance.IsPopupPanel = false;
        });
        BackKeyManager.Init.RescindDelegate("NewPlayerGuidePanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    public void OnClick(int index)
    {
        PlayButtonClickSound();

        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                // Bounds come from the button states set in ShowStep and from the swipe checks in
                // OnEndDrag.
                currentIndex -= 1;
                ShowStep();
                break;
            case 2:
                currentIndex += 1;
                ShowStep();
                break;
        }
        Debug.Log("currentIndex: " + currentIndex);
    }

    void PlayButtonClickSound()
    {
        if (Assets.Scripts.GameRoot.Instance != null)
            Assets.Scripts.GameRoot.Instance.PlayOneShot("button_click");
    }

    public void UpdateSkipUnderLine()
    {
    }

    private float startPointerX;

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("begin drag");
        // Reads the pointer from Input.mousePosition in screen pixels, not from eventData.
        startPointerX = Input.mousePosition.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("Start Pos: " + startPointerX + " | end Pos: " + Input.mousePosition.x);
        // A drag from x 400 to 300 gives a gap of -100, which moves forward while currentIndex is
        // below 3. A gap of +60 moves back while it is above 0, and any gap within ±50 does
        // nothing.
        float gap = Input.mousePosition.x - startPointerX;
        if (gap < -50)
        {
            if (currentIndex < 3)
            {
                OnClick(2);
            }
        }
        else if (gap > 50)
        {
            if (currentIndex > 0)
            {
                OnClick(1);
            }
        }
        startPointerX = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
