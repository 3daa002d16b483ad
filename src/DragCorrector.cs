/*
 * Scales the EventSystem's drag threshold with screen density, so a drag needs a similar physical
 * distance on every device.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class DragCorrector : MonoBehaviour
{
    public int dragTH;

    public int baseTH = 6;
    public int basePPI = 210;

    void Start()
    {
        // Example: at 420 dpi, 6 * 420 / 210 = 12 pixels. The dpi is cast to int and the division
        // rounds down, so a reported dpi of 0 gives 0.
        dragTH = baseTH * (int)Screen.dpi / basePPI;

        EventSystem es = GetComponent<EventSystem>();
        // Applies only when an EventSystem sits on the same GameObject.
        if (es)
        {
            es.pixelDragThreshold = dragTH;
        }
    }
}
