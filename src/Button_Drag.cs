/*
 * Lets a UI object be dragged by the pointer. OnPointerDown records the pointer position in local
 * design units. Each OnDrag converts the new pointer position the same way, passes the difference
 * to OnDragDelta, and keeps the new position as the base for the next delta. OnDragDelta moves the
 * transform by default and is virtual, so subclasses can send the movement elsewhere. IsEnable
 * gates all three pointer handlers; draging is set on pointer down and cleared on pointer up.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Button_Drag : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public bool IsEnable = true;
    public bool IsAutoScale;
    public float DragScale = 1f;

    public UnityEvent OnDragEvent;

    protected bool draging;
    protected Vector3 startDragPos;

    public virtual void OnDrag(PointerEventData pointerEventData)
    {
        if (!IsEnable) {
            return;
        }

        // eligibleForClick turns false once the pointer has moved far enough to count as a drag,
        // so scaling starts only then and is applied again on every later drag event.
        if (!pointerEventData.eligibleForClick && IsAutoScale) {
            transform.localScale = new Vector3(DragScale, DragScale, DragScale);
        }

        if (OnDragEvent != null) {
            OnDragEvent.Invoke();
        }

        // Reads Input.mousePosition rather than the event position; deltas chain because
        // startDragPos is replaced each time, so positions 10 then 25 after a start of 0 give
        // deltas of 10 and 15.
        var newPos = GetLocalPos(Input.mousePosition);
        OnDragDelta(newPos - startDragPos);
        startDragPos = newPos;
    }

    public virtual void OnDragDelta(Vector3 delta)
    {
        transform.localPosition += delta;
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (!IsEnable) {
            return;
        }
        startDragPos = GetLocalPos(Input.mousePosition);
        draging = true;
    }

    /// <summary>
    /// Offsets from the screen centre and rescales to design units; in portrait, not wide, with
    /// Screen.width 1440, an x offset of 100 becomes 100*720/1440 = 50.
    /// </summary>
    protected Vector3 GetLocalPos(Vector3 worldPos)
    {
        var localMousePosition = (worldPos - Config.CurrentScreenCenter);

        // Orientation values up to PortraitUpsideDown, which include Unknown and Portrait, take
        // the portrait scaling rules.
        if (DeviceChange.orientation <= (int)DeviceOrientation.PortraitUpsideDown)
        {
            if (Assets.Scripts.Component.Page.NewGamePage.Instance.IsWideScreen)
            {
                localMousePosition.x = localMousePosition.x * 1280 / Screen.height;
                localMousePosition.y = localMousePosition.y * 1280 / Screen.height;
            }
            else
            {
                localMousePosition.x = localMousePosition.x * 720 / Screen.width;
                localMousePosition.y = localMousePosition.y * 720 / Screen.width;
            }
        }
        else
        {
            if (Assets.Scripts.Component.Page.NewGamePage.Instance.IsLongScreen)
            {
                localMousePosition.x = localMousePosition.x * 720 / Screen.height;
                localMousePosition.y = localMousePosition.y * 720 / Screen.height;
            }
            else
            {
                localMousePosition.x = localMousePosition.x * 1280 / Screen.width;
                localMousePosition.y = localMousePosition.y * 1280 / Screen.width;
            }
        }

        return localMousePosition;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (!IsEnable)
        {
            return;
        }
        draging = false;
    }
}
