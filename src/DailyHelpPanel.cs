/*
 * Shows a paged help guide for the daily challenge. Each step in StepList is one GameObject with a
 * matching dot in PointList, SelectPointImage marks the current dot, and each page has a localized
 * tip. Pages change through OnClick (close, previous, next) or a horizontal swipe that reuses
 * OnClick. Show keeps the panel inactive until the orientation handler has set the canvas
 * reference resolution. Hide releases the back key, and both Hide and OnDestroy drop the
 * orientation subscription.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Data;
using Language;
using Assets.Scripts.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyHelpPanel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static DailyHelpPanel Instance;

    public Text TipText;
    public Text TitleText;

    public Button BtnLeft;
    public Button BtnRight;
    public Button BtnOk;
    public Image SelectPointImage;

    public List<GameObject> StepList;
    public List<Image> PointList;
    private int currentIndex;
    private bool firstshow;
    private CanvasScaler UICanvasScaler;


    // Use this for initialization
    
    private void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        currentIndex = 0;
        ShowStep();

        BackKeyManager.Init.ReceiveDelegateArgsFunc("DailyHelpPanel", OnBackKeyPressed);

        // The panel is deactivated here and re-activated by the first orientation call, after the
        // reference resolution matches the orientation.
        firstshow = true;
        gameObject.SetActive(false);
        DeviceChange.OnOrientationChange += DeviceChangeOnOnOrientationChange;
        DeviceChangeOnOnOrientationChange();
    }

    private void DeviceChangeOnOnOrientationChange()
    {
        if (UICanvasScaler == null)
        {
            UICanvasScaler = GetComponent<CanvasScaler>();
        }

        // Swaps the reference resolution between 720x1280 and 1280x720 so one layout scales for
        // either orientation.
        if (DeviceChange.orientation <= 2) //Portrait mode
        {
            UICanvasScaler.referenceResolution = new Vector2(720, 1280);
        }
        else
        {
            UICanvasScaler.referenceResolution = new Vector2(1280, 720);
        }
        if (firstshow)
        {
            gameObject.SetActive(true);
        }

        firstshow = false;
    }

    /// <summary>
    /// Disables Left on the first page and Right on the page at PointList.Count - 1. It then
    /// activates only the step at currentIndex and moves the selection marker into that page's dot,
    /// centred. Tip keys count from 1, so index 0 reads DailyChallenge.Help1.
    /// </summary>
    private void ShowStep()
    {
        if (currentIndex == 0)
        {
            BtnLeft.interactable = false;
            BtnRight.interactable = true;
        }
        else if (currentIndex == PointList.Count - 1)
        {
            BtnLeft.interactable = true;
            BtnRight.interactable = false;
        }
        else
        {
            BtnLeft.interactable = true;
            BtnRight.interactable = true;
        }
        if (currentIndex > PointList.Count)
            return;
        for (int i = 0; i < StepList.Count; i++)
        {
            if (currentIndex == i)
            {
                StepList[i].gameObject.SetActive(true);
                SelectPointImage.transform.SetParent(PointList[i].transform);
                SelectPointImage.transform.localPosition = Vector3.zero;
            }
            else
            {
                StepList[i].gameObject.SetActive(false);
            }
        }
        TipText.text = LanguageService.Instance.GetFromFile("UI", "DailyChallenge.Help" + (currentIndex + 1));
    }

    private bool OnBackKeyPressed(string key)
    {
        Hide();
        return false;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the unregistering lines after it still run.
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
        BackKeyManager.Init.RescindDelegate("DailyHelpPanel");
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Drops the orientation handler even when the object is destroyed without going through Hide.
    /// </summary>
    private void OnDestroy()
    {
        DeviceChange.OnOrientationChange -= DeviceChangeOnOnOrientationChange;
    }

    /// <summary>
    /// Index 0 closes, 1 goes back a page and 2 goes forward. The page bounds come from the button
    /// states set in ShowStep and from the swipe guards.
    /// </summary>
    public void OnClick(int index)
    {
        PlayButtonClickSound();
        switch (index)
        {
            case 0:
                Hide();
                break;
            case 1:
                currentIndex--;
                ShowStep();
                break;
            case 2:
                currentIndex++;
                ShowStep();
                break;
            default:
                break;
        }
    }

    #region AudioEvent
    private void PlayButtonClickSound()
    {
        if (GameRoot.Instance != null)
            GameRoot.Instance.PlayOneShot("button_click");
    }
    #endregion

    #region IBeginDragHandler Members

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("begin drag");
        // Reads Input.mousePosition rather than eventData; OnEndDrag compares against this x.
        startPointerX = Input.mousePosition.x;
    }

    #endregion

    #region IEndDragHandler Members

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("Start Pos: " + startPointerX + " | end Pos: " + Input.mousePosition.x);
        // A move of more than 50 pixels decides the direction. Moving left by 80 gives delta -80
        // and goes to the next page, moving right goes back, and 50 or less either way does
        // nothing. Forward swipes stop once currentIndex reaches 3.
        float delta = Input.mousePosition.x - startPointerX;
        if (delta < -50)
        {
            if (currentIndex < 3)
                OnClick(2);
        }
        else if (delta > 50)
        {
            if (currentIndex > 0)
                OnClick(1);
        }
        startPointerX = 0;
    }

    #endregion
    #region IDragHandler Members

    private float startPointerX;
    /// <summary>
    /// Unity's event system delivers begin and end drag events only to objects that also implement
    /// IDragHandler, so this stays even though it does nothing.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    #endregion
}
