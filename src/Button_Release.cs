/*
 * Responds to pointer release on a UI object: when enabled, it sets a uniform ReleaseScale if
 * IsAutoScale is on, invokes OnPointerUpEvent, then reports the gesture to DragAction as a
 * direction code.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Button_Release : MonoBehaviour, IPointerUpHandler
{
    public bool IsEnable = true;
    public bool IsSound = true;
    public bool IsAutoScale = true;
    public float ReleaseScale = 1f;
    public AudioClip ButtonAudioClip;
    public Action<int> DragAction;
    public UnityEvent OnPointerUpEvent;

    // Use this for initialization
    private void Start()
    {
    }

    public void OnPointerUp(PointerEventData pointerEventData)
    {
        if (!IsEnable)
        {
            return;
        }

        if (IsAutoScale)
        {
            transform.localScale = new Vector3(ReleaseScale, ReleaseScale, ReleaseScale);
        }

        if (OnPointerUpEvent != null)
        {
            OnPointerUpEvent.Invoke();
        }
        // A release without dragging passes 0; a drag ending right of the press point passes -1,
        // and any other drag, including one ending at the same x, passes 1, so a press at x 100
        // released at x 300 gives -1.
        if (DragAction != null)
        {
            if (!pointerEventData.dragging)
            {
                DragAction(0);
            }
            else if (pointerEventData.position.x > pointerEventData.pressPosition.x)
            {
                DragAction(-1);
            }
            else
            {
                DragAction(1);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
