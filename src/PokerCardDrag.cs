/*
 * Specializes dragging for a card: movement goes to the positions of NewGamePage's selected cards
 * instead of this object, and release hands off to the card's click handling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;

public class PokerCardDrag : Button_Drag
{
    public PokerCard PokerCard;

    /// <summary>
    /// Does not move this object; each selected card's CurentPosition shifts by the delta, and an
    /// empty selection moves nothing.
    /// </summary>
    public override void OnDragDelta(Vector3 delta)
    {
        PokerCard.DragOrNot = true;
        if (NewGamePage.Instance.SelectedCardsList.Count > 0)
        {
            for (int i = 0; i < NewGamePage.Instance.SelectedCardsList.Count; i++)
            {
                NewGamePage.Instance.SelectedCardsList[i].CurentPosition += delta;
            }
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        // Runs even when IsEnable is false, because the base's early return does not stop this
        // override.
        PokerCard.OnCardClick();
    }
}
