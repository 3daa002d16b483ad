/*
 * Slides a prompt panel in and out behind a dimming mask and routes its two buttons to the main
 * page. The show flag turns repeated Show or Hide calls into no-ops. Start can run early from
 * Show, so the hidden initial state is set before the first slide. Both slides use unscaled time,
 * and Hide deactivates the panel only after its slide ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Scripts;
using Assets.Scripts.Component.Page;

public class AutoCompeltePanel : MonoBehaviour
{
    public static AutoCompeltePanel Instance;
    public Transform PanelTransform;
    public GameObject UIMask;
    private bool show;
    private bool init;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Guarded so that the early call from Show and Unity's own Start call set the initial
        // state only once.
        if(init)return;
        init = true;
        UIMask.SetActive(false);
        PanelTransform.gameObject.SetActive(false);
    }

    public void Show()
    {
        if (!init)
        {
            Start();
        }

        if(show) return;
        show = true;
        UIMask.SetActive(true);
        if (!PanelTransform.gameObject.activeSelf)
        {
            PanelTransform.gameObject.SetActive(true);
        }
        // A slide-out still running is killed, so its completion cannot hide the panel again.
        PanelTransform.DOKill();
        // Slides up to local y 45 over 0.5 s, ignoring Time.timeScale.
        PanelTransform.DOLocalMoveY(45, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true);
        BackKeyManager.Init.ReceiveDelegateArgsFunc("AutoCompeltePanel", OnBackKeyPressed, false);
    }

    private bool OnBackKeyPressed(string args)
    {
        // The back key acts like button 0.
        OnClick(0);
        return false;
    }

    public void Hide()
    {
        if(!show)
        return;
        show = false;
        UIMask.SetActive(false);
        PanelTransform.DOKill();
        // Slides down to local y -240 and deactivates the panel when the slide finishes.
        PanelTransform.DOLocalMoveY(-240, 0.5f).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
        {
            PanelTransform.gameObject.SetActive(false);
        });
        BackKeyManager.Init.RescindDelegate("AutoCompeltePanel");
    }

    public void OnClick(int index)
    {
        switch (index)
        {
            // Button 0 and the back key pass true to AutoCompleteAction. Button 1 instead calls
            // OnBgDoubleClick, sets IsAutoCompleting and plays the autowin sound.
            case 0:
                Hide();
                NewGamePage.Instance.AutoCompleteAction(true);
                break;
            case 1:
                Hide();
                NewGamePage.Instance.OnBgDoubleClick();
                NewGamePage.Instance.IsAutoCompleting = true;
                if (GameRoot.Instance != null)
                {
                    GameRoot.Instance.PlayOneShot("autowin");
                }
                break;
                
        }
    }
}
