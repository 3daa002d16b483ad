/*
 * Shows queued popups one at a time. Callers enqueue actions or prefab paths; Update runs at most
 * one queued action per frame, only while IsPopupPanel is false, then sets it to true, so the next
 * popup waits until other code sets IsPopupPanel back to false.
 */
using System;
using System.Collections.Generic;
using App.Game.Solitaire.Scripts;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    public static PopupManager Instance;

    [HideInInspector]
    private bool isPopupPanel;

    public bool IsPopupPanel {
        get {
            return isPopupPanel;
        }
        set {
            isPopupPanel=value;
        }
    }

    [HideInInspector]
    private Queue<Action> PopupQueue;

    public Transform UiParent;
    public Transform TopCanvas;

    public void Awake()
    {
        // Only the first instance registers itself and creates the queue.
        if(Instance == null)
        {
            Instance=this;
            PopupQueue = new Queue<Action>();
        }
    }

    void Update()
    {
        if(!IsPopupPanel && PopupQueue.Count>0)
        {
            PopupQueue.Dequeue().Invoke();
            IsPopupPanel=true;
        }
    }

    /// <summary>
    /// Adds the popup action.
    /// </summary>
    /// <param name="action">弹出框的Action.</param>
    public void AddPopupAction(Action action)
    {
        PopupQueue.Enqueue(action);
    }

    /// <summary>
    /// 加载弹出显示的窗口.
    /// </summary>
    /// <param name="popupPanelPath">弹出框对应的路径.</param>
    public void AddPopupAction(string popupPanelPath)
    {
        //对弹出绝对置顶处理
        if(PopupPanel.PanelInMainCanvas.ContainsKey(popupPanelPath) && PopupPanel.PanelInMainCanvas[popupPanelPath])
        {
            // Paths marked true in PanelInMainCanvas go under UiParent, those marked true in
            // PanelInTopCanvas under TopCanvas, and any other path, including ones mapped to
            // false, is created at the scene root; the prefab is loaded when the action runs, not
            // when it is queued.
            PopupQueue.Enqueue(() => {
                Instantiate(Resources.Load(popupPanelPath), UiParent);
            });
        }else if(PopupPanel.PanelInTopCanvas.ContainsKey(popupPanelPath) && PopupPanel.PanelInTopCanvas[popupPanelPath])
        {
            PopupQueue.Enqueue(() => {
                Instantiate(Resources.Load(popupPanelPath), TopCanvas);
            });
        }else
        {
            PopupQueue.Enqueue(() => {
                Instantiate(Resources.Load(popupPanelPath));
            });
        }
        
    }

    /// <summary>
    /// Gets the popup count.
    /// </summary>
    /// <returns>The popup count.</returns>
    public int GetPopupCount()
    {
        // The count excludes the popup currently shown, since its action was already dequeued.
        return PopupQueue.Count;
    }
}
