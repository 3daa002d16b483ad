/*
 * Gives a UI object a press response: when enabled, OnPointerDown sets a uniform PressScale if
 * IsAutoScale is on, then invokes OnPointerDownEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Button_Press : MonoBehaviour, IPointerDownHandler
{
    public bool IsEnable = true;
    public bool IsSound = true;
    public bool IsAutoScale = true;
    public float PressScale = 1.1f;

    public AudioClip ButtonAudioClip;
    public UnityEvent OnPointerDownEvent;

    // Use this for initialization
    private void Start()
    {
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (!IsEnable)
        {
            return;
        }

        if (IsAutoScale)
        {
            // The scale stays at PressScale after the press, since nothing in this class restores
            // it.
            transform.localScale = new Vector3(PressScale, PressScale, PressScale);
        }

        if (OnPointerDownEvent != null)
        {
            OnPointerDownEvent.Invoke();
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
