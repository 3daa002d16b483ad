/*
 * Moves selected cards on a solitaire-style board and keeps the board's lists, positions, scores
 * and undo steps in step with each move. Columns are numbered -1 for the open pile, 0–6 for the
 * deal columns and 7–10 for the collection columns. SelectedCardsList holds the cards being moved.
 * CardsFromSelectedToPlayPool and CardsFromSelectedToCollections place them, record a StepAction,
 * update steps and score, and let CheckLastCard turn over exposed face-down cards. Any card not
 * placed goes back through BackToTheOriginalColumnByDoTween. AutoMoveToAvailablePlace chains these
 * for click moves, OnReSelectColumn is a coroutine that reselects a column's top card after a
 * delay, and the collider refreshers leave only top cards interactive.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        //Move a single card to another specified column
        private void AutoMoveToAvailablePlace(int cardColumn, int toColumn, bool reselect, bool cantmovecancelselect = false, bool click=false)
        {
            // Without a selection there is nothing to move, and the later calls read
            // SelectedCardsList[0] without checking.
            if (SelectedCardsList.Count < 1)
            {
                return;
            }
            // The source column is captured before any move, because a successful move rewrites
            // each card's CardColumn. It is used below to lay out the open pile again when the
            // card came from it.
            int fromColumn = SelectedCardsList[0].CardColumn;
            if (maskForSelect.enabled)
            {
                maskForSelect.enabled = false;
            }
            bool success = false;
            // Only a lone card is offered to a collection column. Entries 7 and up of
            // DealCardsMoveInAllowState stand for the collection columns. Only the first allowed
            // one is tried, because the loop breaks after it whether or not the move succeeded.
            if (SelectedCardsList.Count == 1)
            {
                for (int i = 7; i < DealCardsMoveInAllowState.Count; i++)
                {
                    if (!DealCardsMoveInAllowState[i])
                    {
                        continue;
                    }
                    success = CardsFromSelectedToCollections(i);
                    if (success)
                    {
                        PlayCollectSound();
                    }
                    break;
                }
            }
            if (!success)
            {
                // This falls back to deal columns 0 up to Count - 5, which is 0–6 when there are
                // eleven entries. Again only the first allowed column is tried, and click = true
                // makes the cards tween instead of snapping.
                for (int i = 0; i < DealCardsMoveInAllowState.Count - 4; i++)
                {
                    if (!DealCardsMoveInAllowState[i])
                    {
                        continue;
                    }
                    success = CardsFromSelectedToPlayPool(i, true);
                    if (success)
                    {
                        GameRoot.Instance.PlayOneShot("flingcard1");
                    }
                    break;
                }
            }
            if (!success)
            {
                // On failure, every selected card shakes and is re-parented and re-added to the
                // list its CardColumn names: -1 is the open pile, 0–6 a deal column, and anything
                // else collection column CardColumn - 7.
                GameRoot.Instance.PlayOneShot("error");
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    SelectedCardsList[i].Shake();
                    if (SelectedCardsList[i].CardColumn == -1)
                    {
                        SelectedCardsList[i].mTransform.SetParent(OpenListStorageTransform);
                        OpenCardsList.Add(SelectedCardsList[i]);
                    }
                    else if(SelectedCardsList[i].CardColumn>-1 && SelectedCardsList[i].CardColumn < 7)
                    {
                        SelectedCardsList[i].mTransform.SetParent(DealAreaStorageTransforms[SelectedCardsList[i].CardColumn]);
                        DealCardsTotalList[SelectedCardsList[i].CardColumn].Add(SelectedCardsList[i]);
                    }
                    else
                    {
                        SelectedCardsList[i].mTransform.SetParent(CollectAreaStorageTransforms[SelectedCardsList[i].CardColumn - 7]);
                        CollectionCardsTotalList[SelectedCardsList[i].CardColumn - 7].Add(SelectedCardsList[i]);
                    }
                }
                // Clearing the list ends the selection, so none of these cards is treated as held
                // any more.
                SelectedCardsList.Clear();
            }
            else
            {
                // A card that leaves the open pile leaves a gap in its fanned top three, so the
                // pile is laid out again.
                if (fromColumn == -1)
                {
                    RefreshOpenListToResetSite();
                }
                // Auto-collect is checked only when the game is not won and washedCardsList is
                // empty.
                bool result = CheckIsWin();
                if (!result && washedCardsList.Count <= 0)
                {
                    CheckCanAutoCollect();
                }
            }
            // btnPopStep is turned on, with white text, as soon as at least one StepAction has
            // been recorded.
            if(StepActions.Count>0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(255/255f, 255/255f, 255/255f);
            }
        }

        /// <summary>
        /// Lays out the open pile without changing what it holds. Cards below the top three are
        /// stacked at the left slot, and the top three fan out to the right of it.
        /// </summary>
        private void RefreshOpenListToResetSite()
        {
            if (OpenCardsList.Count <= 0)
            {
                return;
            }
            Vector3 pos;
            if (OpenCardsList.Count == 1)
            {
                // A single card sits at the left slot, one opencardAreaIntervalX left of
                // openCardPos, and is placed at once with no tween.
                pos = openCardPos - new Vector3(opencardAreaIntervalX, 0);
                OpenCardsList[0].TargetPosition = OpenCardsList[0].CurentPosition = pos;
            }
            else if (OpenCardsList.Count == 2)
            {
                // With two cards, the lower one snaps to the left slot. The top one is tweened to
                // openCardPos only if it is not already there.
                pos = openCardPos - new Vector3(opencardAreaIntervalX, 0);
                OpenCardsList[0].TargetPosition = OpenCardsList[0].CurentPosition = pos;
                pos = openCardPos;
                if (OpenCardsList[1].mTransform.localPosition != pos)
                {
                    OpenCardsList[1].MoveTo(pos, -1000, 0.15f);
                }
            }
            else if (OpenCardsList.Count >= 3)
            {
                pos = openCardPos - new Vector3(opencardAreaIntervalX, 0, 0);
                // Every card below the top three snaps to the left slot, and cards already there
                // are left alone.
                for (int i = 0; i < OpenCardsList.Count - 3; i++)
                {
                    if (OpenCardsList[i].CurentPosition != pos)
                    {
                        OpenCardsList[i].TargetPosition = pos;
                        OpenCardsList[i].CurentPosition = OpenCardsList[i].TargetPosition;
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    // The top three go to offsets of -1, 0 and +1 intervals. For example, with
                    // opencardAreaIntervalX = 30, i = 0, 1 and 2 give openCardPos.x - 30,
                    // openCardPos.x and openCardPos.x + 30. A card is tweened only when its local
                    // position differs from its slot.
                    pos = openCardPos + new Vector3(opencardAreaIntervalX * i - opencardAreaIntervalX, 0, 0);
                    if (OpenCardsList[OpenCardsList.Count - 3 + i].mTransform.localPosition != pos)
                    {
                        OpenCardsList[OpenCardsList.Count - 3 + i].MoveTo(pos, -1000, 0.15f);
                    }
                }
            }
            // CheckOpenDeckCardRender runs after every non-empty layout, including the one-card
            // case.
            CheckOpenDeckCardRender();
        }

        //To select a vacant column or card list
        private IEnumerator OnReSelectColumn(int cardColumn, float delay = 0.2f, bool click=false)
        {
            // An out-of-range column only yields one frame. Neither branch below matches it, so
            // the coroutine then ends.
            if (cardColumn < -1 || cardColumn > 6)
            {
                yield return null;
            }
            if (cardColumn == -1)
            {
                if (OpenCardsList.Count > 0)
                {
                    if (click)
                    {
                        // A click waits 0.25 seconds instead of the default 0.2 before reselecting
                        // the open card.
                        delay = 0.25f;
                    }
                    PokerCard tempCard = OpenCardsList[OpenCardsList.Count - 1];
                    // The top open card counts as movable in four cases. It may be an ace. It may
                    // be one rank above the top card of a collection column of the same suit. It
                    // may be a King (13) while some deal column is empty. Or some deal column's
                    // top card may be one rank higher with another CardColor; for example, a 6 may
                    // go on a 7 of the other color.
                    bool canmove = tempCard.CardNumber == 1 ? true : false;
                    if (!canmove)
                    {
                        for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                        {
                            if (CollectionCardsTotalList[i].Count > 0 && tempCard.CardNumber == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber + 1 && tempCard.CardSuit == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit)
                            {
                                canmove = true;
                                break;
                            }
                        }
                    }
                    if (!canmove)
                    {
                        for (int i = 0; i < DealCardsTotalList.Count; i++)
                        {
                            if (DealCardsTotalList[i].Count == 0)
                            {
                                if (tempCard.CardNumber == 13)
                                {
                                    canmove = true;
                                    break;
                                }
                                continue;
                            }
                            if (DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == tempCard.CardNumber + 1 && !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(tempCard.CardColor))
                            {
                                canmove = true;
                                break;
                            }
                        }
                    }
                    if (canmove)
                    {
                        if (!maskForDealCard.enabled)
                        {
                            // maskForDealCard stays on through the whole wait and is turned off
                            // after the selection attempt.
                            maskForDealCard.enabled = true;
                        }
                        // The movability test above was made before this wait, which is why the
                        // top card is checked again after it.
                        yield return new WaitForSeconds(delay);
                        // Only the card checked above is selected, and only while it is still the
                        // top open card.
                        if (OpenCardsList.Count > 0 && OpenCardsList[OpenCardsList.Count - 1] == tempCard)
                        {
                            SelectedCardColumn = -1;
                            SelectedCardTransform = tempCard.mTransform;
                            RefreshSelected();
                        }
                        if (maskForDealCard.enabled)
                        {
                            maskForDealCard.enabled = false;
                        }
                    }
                    else
                    {
                        yield return null;
                    }
                }
                else
                {
                    yield return null;
                }
            }
            else if (cardColumn > -1 && cardColumn < 7)
            {
                // An empty deal column has nothing to reselect.
                if (DealCardsTotalList[cardColumn].Count == 0)
                {
                    yield return null;
                }
                else
                {
                    // Unlike the open-pile branch, the mask goes on and the wait starts before
                    // knowing whether the card can move. The test then runs after the wait, on
                    // whatever card tops the column at that moment.
                    if (!maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = true;
                    }
                    yield return new WaitForSeconds(delay);
                    // The column may have emptied during the wait, so its count is checked again.
                    if (DealCardsTotalList[cardColumn].Count > 0)
                    {
                        bool canmove = false;
                        // The same rules as for the open pile apply here. The deal-column scan
                        // includes this card's own column, whose top card is the card itself and
                        // so never matches.
                        PokerCard tempCard = DealCardsTotalList[cardColumn][DealCardsTotalList[cardColumn].Count - 1];
                        //An ace can always be moved, regardless of its suit.
                        if (tempCard.CardNumber == 1)
                        {
                            canmove = true;
                        }
                        if (!canmove)
                        {
                            for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                            {
                                if (CollectionCardsTotalList[i].Count > 0 && tempCard.CardNumber == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber + 1 && tempCard.CardSuit == CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit)
                                {
                                    canmove = true;
                                    break;
                                }
                            }
                        }
                        if (!canmove)
                        {
                            for (int i = 0; i < DealCardsTotalList.Count; i++)
                            {
                                if (DealCardsTotalList[i].Count == 0)
                                {
                                    if (tempCard.CardNumber == 13)
                                    {
                                        canmove = true;
                                        break;
                                    }
                                    continue;
                                }
                                if (DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber == tempCard.CardNumber + 1 && !DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor.Equals(tempCard.CardColor))
                                {
                                    canmove = true;
                                    break;
                                }
                            }
                        }
                        if (canmove)
                        {
                            SelectedCardColumn = cardColumn;
                            SelectedCardTransform = DealCardsTotalList[cardColumn][DealCardsTotalList[cardColumn].Count - 1].mTransform;
                            RefreshSelected();
                        }
                    }
                    // The mask is turned off whether or not a card was selected.
                    if (maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = false;
                    }
                }
            }
        }

        //Cancel choose
        public void CancelSelectCardList(bool quick)
        {
            // The cards go back to their columns first and only then is the list emptied.
            // BackToTheOriginalColumnByDoTween reads SelectedCardsList[0], so it must run while
            // the list still holds cards.
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(quick);
                SelectedCardsList.Clear();
            }
        }

        //Select a card to one of the deal regions
        public bool CardsFromSelectedToPlayPool(int index, bool click = false, bool quickBackSite=false)
        {
            // The index must be a deal column from 0 to 6. The selection must also be non-empty,
            // because SelectedCardsList[0] is read right away. The method returns true only when
            // cards moved and a step was recorded.
            if (index < 0 || index > 6)
            {
                return false;
            }
            bool success = false;
            int fromColumn = SelectedCardsList[0].CardColumn;
            if (DealCardsTotalList[index].Count > 0)
            {
                // BelongToTheSameListPattern, given the target's top card and the first selected
                // card, decides whether the drop is considered at all. If it refuses, the whole
                // selection goes back.
                if (BelongToTheSameListPattern(DealCardsTotalList[index][DealCardsTotalList[index].Count - 1],
                    SelectedCardsList[0]))
                {
                    //The following two lines of code record the number of cards before the selected card from the heap reaches the new heap.
                    PokerCard firstCard = DealCardsTotalList[index][DealCardsTotalList[index].Count - 1];
                    // Comparing this count with the count after the loop tells how many cards were
                    // actually added.
                    int countBefore = DealCardsTotalList[index].Count;
                    int firstMoved = -1;
                    //Determine if at least one card in the selected heap can be move in a valid card heap.
                    for (int i = 0; i < SelectedCardsList.Count; i++)
                    {
                        // Only the selected card one rank below the target's top card can start
                        // the move. When several match, the last match wins, and every card from
                        // firstMoved to the end of the selection moves.
                        if (SelectedCardsList[i].CardNumber == firstCard.CardNumber - 1)
                        {
                            success = true;
                            firstMoved = i;
                        }
                    }
                    if (success)
                    {
                        // The step records the source and target columns now; CardCount is filled
                        // in after the loop.
                        StepAction stepAction = new StepAction();
                        stepAction.From = fromColumn;
                        stepAction.To = index;
                        for (int i = firstMoved; i < SelectedCardsList.Count; i++)
                        {
                            PokerCard selectedCard = SelectedCardsList[i];
                            selectedCard.IsSelecting = false;
                            selectedCard.DragOrNot = false;
                            // Each moved card goes one dealcardAreaIntervalY below the one before
                            // it, with a depth 5 higher. Example: firstCard has depth 20 and
                            // CardIndex 4, and firstMoved = 1. Card i = 1 gets depth 25, index 5,
                            // one interval down; card i = 2 gets depth 30, index 6, two intervals
                            // down.
                            int depth = firstCard.CurrentDepth + 5 * (i - firstMoved + 1);
                            Vector3 targetpos = new Vector3(firstCard.CurentPosition.x, firstCard.CurentPosition.y -
                                                       dealcardAreaIntervalY * (i - firstMoved + 1));
                            // A drop (click false) snaps the cards and re-parents them to the
                            // target column's storage at once. A click tweens them with MoveTo,
                            // passing 0.2 from the open pile and 0.15 otherwise, and CurrentDepth
                            // is set 500 above the final depth while they move.
                            if (!click)
                            {
                                selectedCard.TargetPosition = targetpos;
                                selectedCard.CurentPosition = selectedCard.TargetPosition;
                                selectedCard.CurrentDepth = depth;
                                selectedCard.mTransform.SetParent(DealAreaStorageTransforms[index]);
                            }
                            else
                            {
                                selectedCard.CurrentDepth = 500 + depth;
                                if (fromColumn == -1)
                                {
                                    selectedCard.MoveTo(targetpos, depth, 0.2f, 0, true);
                                }
                                else
                                {
                                    selectedCard.MoveTo(targetpos, depth, 0.15f, 0, true);
                                }
                            }
                            selectedCard.CardColumn = index;
                            selectedCard.CardIndex = firstCard.CardIndex + (i - firstMoved + 1);
                            DealCardsTotalList[index].Add(selectedCard);
                        }
                        // CardCount counts only the moved cards, from firstMoved to the end of the
                        // selection.
                        stepAction.CardCount = SelectedCardsList.Count - firstMoved;
                        // PreCardIsBack is set only when the whole selection left a deal column
                        // and the card now on top there is face down. CheckLastCard, called below
                        // once the selection is empty, turns that card over.
                        if (stepAction.From > -1 && stepAction.From < 7 && stepAction.CardCount == SelectedCardsList.Count &&
                            DealCardsTotalList[stepAction.From].Count > 0 &&
                            DealCardsTotalList[stepAction.From][DealCardsTotalList[stepAction.From].Count - 1].IsBack)
                        {
                            stepAction.PreCardIsBack = true;
                        }
                        // Scoring applies only when scoreMode is above 1. A move from the open
                        // pile scores +5, or nothing in mode 3. A move from a collection column
                        // scores −10, or −5 in mode 3. Deal-to-deal moves score nothing.
                        if (GameData.Instance.scoreMode > 1)
                        {
                            if (stepAction.From == -1)
                            {
                                if (GameData.Instance.scoreMode != 3)
                                {
                                    ScoreChange(5);
                                }
                            }
                            else if (stepAction.From > 6)                     //From the set
                            {
                                if (GameData.Instance.scoreMode != 3)
                                {
                                    ScoreChange(-10);
                                }
                                else
                                {
                                    ScoreChange(-5);
                                }
                            }
                        }
                        StepActions.Add(stepAction);
                        GameData.Instance.steps++;
                        stepCountsNumber.text = GameData.Instance.steps.ToString();
                    }
                    // gap is the number of cards just added. The moved cards are the tail of the
                    // selection, so removing the last gap entries leaves only the unmoved ones.
                    // Example: 4 cards are selected and firstMoved = 1, so gap = 3 and
                    // RemoveRange(1, 3) keeps only SelectedCardsList[0]. When nothing moved, gap
                    // is 0 and the list is left as it is.
                    int countAfter = DealCardsTotalList[index].Count;
                    int gap = countAfter - countBefore;
                    int selectLen = SelectedCardsList.Count;
                    if (gap > 0 && SelectedCardsList.Count>=gap)
                    {
                        SelectedCardsList.RemoveRange(selectLen - gap, gap);
                    }
                    // Any leftover cards go back to their source. With none left, the move is
                    // complete and newly exposed face-down cards are turned over.
                    if (SelectedCardsList.Count > 0)
                    {
                        BackToTheOriginalColumnByDoTween(quickBackSite);
                    }
                    else if(SelectedCardsList.Count==0)
                    {
                        CheckLastCard();
                    }
                }
                else
                {
                    // When BelongToTheSameListPattern rejects the target, the whole selection goes
                    // back.
                    BackToTheOriginalColumnByDoTween(quickBackSite);
                }
            }

            //Move to an empty column of the deal area, only a King can do that.
            else if (DealCardsTotalList[index].Count == 0)
            {
                // Only the first selected card has to be a King; the cards under it follow it.
                if (SelectedCardsList[0].CardNumber == 13)
                {
                    // A King stack dropped back on its own, now empty, column is laid at the
                    // column base again. No step, score or step count is recorded, success stays
                    // false, and SelectedCardsList is not cleared here.
                    if (SelectedCardsList[0].CardColumn == index)
                    {
                        // The column base is dealCardsPosition moved right by
                        // dealcardAreaIntervalX once per column; for example, column 3 with an
                        // interval of 100 sits 300 to the right. Each card goes one
                        // dealcardAreaIntervalY lower, with depths 5, 10, 15 and so on and
                        // CardIndex 0, 1, 2 and so on.
                        Vector3 pos = dealCardsPosition + new Vector3(dealcardAreaIntervalX * index, 0f);
                        for (int i = 0; i < SelectedCardsList.Count; i++)
                        {
                            PokerCard selectedCard = SelectedCardsList[i];
                            selectedCard.IsSelecting = false;
                            selectedCard.DragOrNot = false;
                            selectedCard.CurrentDepth = (i + 1) * 5;
                            selectedCard.TargetPosition = new Vector3(pos.x, pos.y - dealcardAreaIntervalY * i);
                            selectedCard.CurentPosition = selectedCard.TargetPosition;
                            selectedCard.CardColumn = index;
                            selectedCard.CardIndex = i;
                            selectedCard.mTransform.SetParent(DealAreaStorageTransforms[index]);
                            DealCardsTotalList[index].Add(selectedCard);
                        }
                    }
                    else
                    {
                        // Every selected card moves, so CardCount is the full count and
                        // PreCardIsBack needs no all-cards-moved test.
                        success = true;
                        StepAction stepAction = new StepAction();
                        stepAction.From = SelectedCardsList[0].CardColumn;
                        stepAction.To = index;
                        stepAction.CardCount = SelectedCardsList.Count;

                        if (stepAction.From > -1 && stepAction.From < 7 && DealCardsTotalList[stepAction.From].Count > 0 &&
                            DealCardsTotalList[stepAction.From][DealCardsTotalList[stepAction.From].Count - 1].IsBack)
                        {
                            stepAction.PreCardIsBack = true;
                        }
                        StepActions.Add(stepAction);
                        Vector3 pos = dealCardsPosition + new Vector3(dealcardAreaIntervalX * index, 0f);
                        for (int i = 0; i < SelectedCardsList.Count; i++)
                        {
                            PokerCard selectedCard = SelectedCardsList[i];
                            selectedCard.IsSelecting = false;
                            selectedCard.DragOrNot = false;
                            // This uses the same snap-or-tween split as the non-empty branch, with
                            // depths (i + 1) * 5 counted from the column base.
                            if (!click)
                            {
                                selectedCard.CurrentDepth = (i + 1) * 5;
                                selectedCard.TargetPosition = new Vector3(pos.x, pos.y - dealcardAreaIntervalY * i);
                                selectedCard.CurentPosition = selectedCard.TargetPosition;
                                selectedCard.mTransform.SetParent(DealAreaStorageTransforms[index]);
                            }
                            else
                            {
                                selectedCard.CurrentDepth = 500 + (i + 1) * 5;
                                if (fromColumn == -1)
                                {
                                    selectedCard.MoveTo(
                                        new Vector3(pos.x, pos.y - dealcardAreaIntervalY * i),
                                        (i + 1) * 5, 0.2f, 0, true);
                                }
                                else
                                {
                                    selectedCard.MoveTo(
                                        new Vector3(pos.x, pos.y - dealcardAreaIntervalY * i),
                                        (i + 1) * 5, 0.15f, 0, true);
                                }
                            }
                            selectedCard.CardColumn = index;
                            selectedCard.CardIndex = i;
                            DealCardsTotalList[index].Add(selectedCard);
                        }
                        // The list is cleared directly here, because every card moved.
                        SelectedCardsList.Clear();
                        GameData.Instance.steps++;
                        stepCountsNumber.text = GameData.Instance.steps.ToString();
                        // A move from the open pile scores +5 unless scoreMode is 3. A move from a
                        // collection column scores −10, or −5 in mode 3.
                        if (stepAction.From == -1)
                        {
                            if (GameData.Instance.scoreMode != 3)
                            {
                                ScoreChange(5);
                            }
                        }
                        else if (stepAction.From > 6)
                        {
                            if (GameData.Instance.scoreMode != 3)
                            {
                                ScoreChange(-10);
                            }
                            else
                            {
                                ScoreChange(-5);
                            }
                        }
                        // This turns over any face-down card left on top of the source column.
                        CheckLastCard();
                    }
                }
                else
                {
                    // A card that is not a King cannot start an empty column, so the selection
                    // goes back with a tween.
                    BackToTheOriginalColumnByDoTween(false);
                }
            }
            // btnPopStep is turned on once any step exists, whichever branch ran above.
            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }
            return success;
        }
        //Selected to Item Deck
        public bool CardsFromSelectedToCollections(int toColumn)
        {
            // Only collection columns 7–10 are accepted. The selection must be non-empty, and only
            // its last card is offered to the collection.
            if (toColumn < 7 || toColumn > 10)
            {
                return false;
            }
            // fromColumn is taken from the last selected card, because that is the card that would
            // move.
            int fromColumn = SelectedCardsList[SelectedCardsList.Count - 1].CardColumn;
            // A card dropped back on the collection it came from is returned without recording a
            // step.
            if (fromColumn == toColumn)
            {
                BackToTheOriginalColumnByDoTween(false);
                return false;
            }
            bool success = false;
            Vector3 endpos = Vector3.zero;
            // Each collection column has a fixed end position, which becomes the card's target.
            switch (toColumn)
            {
                case 7:
                    endpos = firstEndPos;
                    break;
                case 8:
                    endpos = secondEndPos;
                    break;
                case 9:
                    endpos = thirdEndPos;
                    break;
                case 10:
                    endpos = fourthEndPos;
                    break;
                default:
                    break;
            }
            PokerCard selectedCard = SelectedCardsList[SelectedCardsList.Count - 1];
            StepAction stepAction = new StepAction();
            // The collection's list index is toColumn - 7, which runs from 0 to 3.
            if (CollectionCardsTotalList[toColumn - 7].Count > 0)
            {
                PokerCard lastCard = CollectionCardsTotalList[toColumn - 7][CollectionCardsTotalList[toColumn - 7].Count - 1];
                // A non-empty collection accepts a card only if it has the same suit and is
                // exactly one rank higher, for example a 5 on a 4 of its suit.
                if (selectedCard.CardSuit == lastCard.CardSuit && selectedCard.CardNumber == lastCard.CardNumber + 1)
                {
                    success = true;
                    stepAction.From = selectedCard.CardColumn;
                    stepAction.To = toColumn;
                    stepAction.CardCount = 1;
                    selectedCard.IsSelecting = false;
                    // CurrentDepth is 500 during the move. The final depth passed to MoveTo is one
                    // step (5) above the collection's current top card.
                    selectedCard.CurrentDepth = 500;
                    selectedCard.CardColumn = toColumn;
                    // moveDelay is the value passed to MoveTo. From the open pile it is 0.2. From
                    // a column it is 0.15 when the collection index is within 3 of fromColumn, and
                    // 0.2 otherwise. Example: deal column 6 to toColumn 7 gives |0 − 6| = 6, so
                    // 0.2; column 2 to toColumn 8 gives |1 − 2| = 1, so 0.15.
                    float moveDelay = 0.15f;
                    if (fromColumn != -1)
                    {
                        moveDelay = Mathf.Abs(toColumn - 7 - fromColumn) <= 3 ? 0.15f : 0.2f;
                    }
                    else
                    {
                        moveDelay = 0.2f;
                    }
                    selectedCard.MoveTo(endpos, lastCard.CurrentDepth + 5, moveDelay, 0, true);
                    CollectionCardsTotalList[toColumn - 7].Add(selectedCard);
                    SelectedCardsList.RemoveAt(SelectedCardsList.Count - 1);
                }
            }
            else if (CollectionCardsTotalList[toColumn - 7].Count == 0)
            {
                // An empty collection accepts only an ace, which lands at depth 5.
                if (selectedCard.CardNumber == 1)
                {
                    success = true;
                    stepAction.From = selectedCard.CardColumn;
                    stepAction.To = toColumn;
                    stepAction.CardCount = 1;
                    selectedCard.IsSelecting = false;
                    selectedCard.CurrentDepth = 500;
                    selectedCard.CardColumn = toColumn;
                    float moveDelay = 0.15f;
                    if (fromColumn != -1)
                    {
                        moveDelay = Mathf.Abs(toColumn - 7 - fromColumn) <= 3 ? 0.15f : 0.2f;
                    }
                    else
                    {
                        moveDelay = 0.2f;
                    }
                    selectedCard.MoveTo(endpos, 5, moveDelay, 0, true);
                    CollectionCardsTotalList[toColumn - 7].Add(selectedCard);
                    SelectedCardsList.RemoveAt(SelectedCardsList.Count - 1);
                }
            }
            // Whatever remains is returned to its source, has its flags cleared and is removed.
            // That is the whole selection on failure, or the cards before the moved last card.
            // Past this point SelectedCardsList is always empty.
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(false);
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    if (SelectedCardsList[i].IsSelecting)
                    {
                        SelectedCardsList[i].IsSelecting = false;
                        SelectedCardsList[i].DragOrNot = false;
                    }
                }
                SelectedCardsList.Clear();
            }
            if (success)
            {
                // PlayCollectionEffect is given the collection index 0–3, not the column number.
                PlayCollectionEffect(stepAction.To - 7, true);
                // A face-down card now on top of the source deal column is noted in the step
                // before CheckLastCard turns it over.
                if (stepAction.From > -1 && stepAction.From < 7 && DealCardsTotalList[stepAction.From].Count > 0 &&
                    DealCardsTotalList[stepAction.From][DealCardsTotalList[stepAction.From].Count - 1].IsBack)
                {
                    stepAction.PreCardIsBack = true;
                }
                StepActions.Add(stepAction);
                GameData.Instance.steps++;
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                // Collection scoring changes score directly instead of calling ScoreChange. It
                // adds +10, or +5 in scoreMode 3, and only when scoreMode is above 1. The total is
                // shown on screen and stored in GameData.Instance.score.
                if (GameData.Instance.scoreMode > 1)
                {
                    if (GameData.Instance.scoreMode == 3)
                    {
                        score += 5;
                    }
                    else
                    {
                        score += 10;
                    }
                    scoreValueNumber.text = score.ToString();
                    GameData.Instance.score = score;
                }
                // The target collection's colliders are refreshed first, then any exposed
                // face-down deal cards are turned over.
                RefreshCollectionListsCollider(toColumn);
                CheckLastCard();
            }
            return success;
        }
        //Return all cards on the check point to the previous state via dotween
        public void BackToTheOriginalColumnByDoTween(bool quickSite)
        {
            // SelectedCardsList must hold at least one card, because its first card names the
            // source column. This method neither removes cards from the list nor clears it; the
            // callers do that.
            int fromColumn = SelectedCardsList[0].CardColumn;
            int depth = 5;
            Vector3 pos = Vector3.zero;
            // From the open pile only the first selected card is put back, on top of the pile. The
            // pile is then laid out as in RefreshOpenListToResetSite, except that quickSite snaps
            // cards into place instead of tweening them.
            if (fromColumn == -1)
            {
                PokerCard selectedCard = SelectedCardsList[0];
                selectedCard.IsSelecting = false;
                selectedCard.DragOrNot = false;
                selectedCard.mTransform.SetParent(OpenListStorageTransform);
                OpenCardsList.Add(selectedCard);
                // RefreshOpenListCollider leaves the returned top card as the only interactive
                // open card.
                RefreshOpenListCollider();
                if (OpenCardsList.Count == 1)
                {
                    pos = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                    if (OpenCardsList[0].mTransform.localPosition != pos)
                    {
                        OpenCardsList[0].TargetPosition = OpenCardsList[0].CurentPosition = pos;
                    }
                }
                else if (OpenCardsList.Count == 2)
                {
                    pos = openCardPos - new Vector3(opencardAreaIntervalX, 0f);
                    if (OpenCardsList[0].mTransform.localPosition != pos)
                    {
                        OpenCardsList[0].TargetPosition = OpenCardsList[0].CurentPosition = pos;
                    }
                    if (quickSite)
                    {
                        if (OpenCardsList[1].mTransform.localPosition != openCardPos)
                        {
                            OpenCardsList[1].TargetPosition = OpenCardsList[1].CurentPosition = openCardPos;
                        }
                    }
                    else
                    {
                        if (OpenCardsList[1].mTransform.localPosition != openCardPos)
                        {
                            OpenCardsList[1].MoveTo(openCardPos, -1000, 0.15f);
                        }
                    }
                }
                else if (OpenCardsList.Count >= 3)
                {
                    pos = openCardPos + new Vector3(-opencardAreaIntervalX, 0, 0);
                    for (int i = 0; i < OpenCardsList.Count - 3; i++)
                    {
                        if (OpenCardsList[i].CurentPosition != pos)
                        {
                            OpenCardsList[i].TargetPosition = pos;
                            OpenCardsList[i].CurentPosition = OpenCardsList[i].TargetPosition;
                        }
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        pos = openCardPos + new Vector3(opencardAreaIntervalX * i - opencardAreaIntervalX, 0, 0);
                        if (OpenCardsList[OpenCardsList.Count - 3 + i].mTransform.localPosition != pos)
                        {
                            if (quickSite)
                            {
                                OpenCardsList[OpenCardsList.Count - 3 + i].TargetPosition = pos;
                                OpenCardsList[OpenCardsList.Count - 3 + i].CurentPosition = OpenCardsList[OpenCardsList.Count - 3 + i].TargetPosition;
                            }
                            else
                            {
                                OpenCardsList[OpenCardsList.Count - 3 + i].MoveTo(pos, -1000, 0.15f);
                            }
                        }

                    }
                }
            }
            else if (fromColumn > -1 && fromColumn < 7)
            {
                // Returned cards are stacked below the current top card of their source column.
                if (DealCardsTotalList[fromColumn].Count > 0)
                {
                    PokerCard lastCard = DealCardsTotalList[fromColumn][DealCardsTotalList[fromColumn].Count - 1];
                    pos = lastCard.CurentPosition;
                    Vector3 firstPos = new Vector3(pos.x, lastCard.CurentPosition.y, 0f);
                    // The first card's gap depends on that top card: dealcardAreaIntervalY if it
                    // is face up, dealcardAreaBackIntervalY if it is face down. Each later card
                    // steps down by dealcardAreaIntervalY.
                    if (!lastCard.IsBack)
                    {
                        firstPos -= new Vector3(0f, dealcardAreaIntervalY, 0f);
                    }
                    else
                    {
                        firstPos -= new Vector3(0f, dealcardAreaBackIntervalY, 0f);
                    }
                    for (int i = 0; i < SelectedCardsList.Count; i++)
                    {
                        PokerCard selectedCard = SelectedCardsList[i];
                        selectedCard.IsSelecting = false;
                        selectedCard.DragOrNot = false;
                        // Example: a top card with depth 15 and CardIndex 2 gives the returned
                        // cards depths 20, 25 and so on and CardIndex 3, 4 and so on.
                        depth = lastCard.CurrentDepth + (i + 1) * 5;
                        pos = firstPos - new Vector3(0, dealcardAreaIntervalY * i);
                        selectedCard.CardIndex = lastCard.CardIndex + i + 1;
                        // quickSite snaps the card and re-parents it to its own column's storage.
                        // Otherwise the card is raised to 500 plus its offset and tweened. The
                        // last MoveTo argument is the column's card count before this card is
                        // added.
                        if (quickSite)
                        {
                            selectedCard.TargetPosition = selectedCard.CurentPosition = pos;
                            selectedCard.CurrentDepth = depth;
                            selectedCard.mTransform.SetParent(DealAreaStorageTransforms[selectedCard.CardColumn]);
                        }
                        else
                        {
                            selectedCard.CurrentDepth = 500 + (i + 1) * 5;
                            selectedCard.MoveTo(pos,
                            depth, 0.15f, 0f, true, DealCardsTotalList[fromColumn].Count);
                        }
                        DealCardsTotalList[fromColumn].Add(selectedCard);
                    }
                }
                else
                {
                    // When the source column is empty, the cards are restacked from the column
                    // base with depths 5, 10 and so on and CardIndex starting at 0.
                    pos = dealCardsPosition + new Vector3(dealcardAreaIntervalX * fromColumn, 0f);
                    for (int i = 0; i < SelectedCardsList.Count; i++)
                    {
                        PokerCard selectedCard = SelectedCardsList[i];
                        selectedCard.IsSelecting = false;
                        selectedCard.DragOrNot = false;
                        depth = (i + 1) * 5;
                        pos = new Vector3(pos.x, dealCardsPosition.y - dealcardAreaIntervalY * i);
                        if (quickSite)
                        {
                            selectedCard.TargetPosition = selectedCard.CurentPosition = pos;
                            selectedCard.CurrentDepth = depth;
                            selectedCard.mTransform.SetParent(DealAreaStorageTransforms[selectedCard.CardColumn]);
                        }
                        else
                        {
                            selectedCard.CurrentDepth = 500 + (i + 1) * 5;
                            selectedCard.MoveTo(pos, depth, 0.15f, 0, true);
                        }
                        selectedCard.CardIndex = i;
                        DealCardsTotalList[fromColumn].Add(selectedCard);
                    }
                }
            }
            else if(fromColumn>=7 && fromColumn<=10)
            {
                // From a collection only the first selected card is returned.
                PokerCard selectedCard = SelectedCardsList[0];
                selectedCard.IsSelecting = false;
                selectedCard.DragOrNot = false;
                switch (fromColumn)
                {
                    case 7:
                        pos = firstEndPos;
                        break;
                    case 8:
                        pos = secondEndPos;
                        break;
                    case 9:
                        pos = thirdEndPos;
                        break;
                    case 10:
                        pos = fourthEndPos;
                        break;
                    default:
                        break;
                }
                // The depth sits one step above the cards already there; for example, 3 cards give
                // 3 * 5 + 5 = 20. An empty collection keeps the default depth of 5.
                if (CollectionCardsTotalList[fromColumn - 7].Count > 0)
                {
                    depth = CollectionCardsTotalList[fromColumn - 7].Count * 5 + 5;
                }
                if (quickSite)
                {
                    selectedCard.TargetPosition = selectedCard.CurentPosition = pos;
                    selectedCard.CurrentDepth = depth;
                }
                else
                {
                    selectedCard.CurrentDepth = 500;
                    // The last MoveTo argument is false here, unlike in the deal-column returns
                    // above.
                    selectedCard.MoveTo(pos, depth, 0.15f, 0, false);
                }
                // The foundation parent is chosen from the card's CardColumn, which is the same
                // column as fromColumn here.
                selectedCard.mTransform.SetParent(CollectAreaStorageTransforms[selectedCard.CardColumn - 7]);
                CollectionCardsTotalList[fromColumn - 7].Add(selectedCard);
                // The colliders of the collection the card returned to are refreshed.
                RefreshCollectionListsCollider(fromColumn);
            }
        }
        //Flip additional cards in the play area
        public void CheckLastCard()
        {
            // Each deal column whose top card is face down has it turned with BackToOpen(0.1,
            // 0.05), scoring +5 per card unless scoreMode is 3. Only each column's top card is
            // checked, so one call turns at most one card per column.
            for (int i = 0; i < 7; i++)
            {
                if (DealCardsTotalList[i].Count > 0)
                {
                    if (DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].IsBack)
                    {
                        DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].BackToOpen(0.1f,0.05f);
                        if (GameData.Instance.scoreMode != 3)
                        {
                            ScoreChange(5);
                        }
                    }
                }
            }
        }
        //Card Box Collider Opening of the Last Card on the Reset Card List
        public void RefreshOpenListCollider()
        {
            // An empty open pile needs no change.
            if (OpenCardsList.Count <= 0)
            {
                return;
            }
            // The top open card is moved to the end of its parent's child list.
            OpenCardsList[OpenCardsList.Count - 1].mTransform.SetAsLastSibling();
            if (OpenCardsList.Count == 1)
            {
                // With one card, that card has its collider and DragAndDropController turned on if
                // they are off, and nothing else is needed.
                if (!OpenCardsList[0].CardBgBoxCollider2D.enabled)
                {
                    OpenCardsList[0].DragAndDropController.enabled = true;
                    OpenCardsList[0].CardBgBoxCollider2D.enabled = true;
                }
                return;
            }
            // Every card but the top one loses its collider and DragAndDropController, so only the
            // top open card can be touched or dragged.
            for (int i = 0; i < OpenCardsList.Count - 1; i++)
            {
                if (OpenCardsList[i].CardBgBoxCollider2D.enabled)
                {
                    OpenCardsList[i].DragAndDropController.enabled = false;
                    OpenCardsList[i].CardBgBoxCollider2D.enabled = false;
                }
            }
            if (!OpenCardsList[OpenCardsList.Count - 1].CardBgBoxCollider2D.enabled)
            {
                OpenCardsList[OpenCardsList.Count - 1].DragAndDropController.enabled = true;
                OpenCardsList[OpenCardsList.Count - 1].CardBgBoxCollider2D.enabled = true;
            }
        }
        //Wash the card collider and only open the last one.
        public void RefreshWashedCardListCollider()
        {
            // An empty washedCardsList needs no change.
            if (washedCardsList.Count <= 0)
            {
                return;
            }
            // Only the top card keeps CardBackBoxCollider2D enabled, and it is moved last among
            // its siblings. Drag controllers are not touched here.
            washedCardsList[washedCardsList.Count - 1].mTransform.SetAsLastSibling();
            // The Count > 1 test skips this loop for a one-card list, which the enable step below
            // handles.
            for (int i = 0; washedCardsList.Count > 1 && i < washedCardsList.Count - 1; i++)
            {
                washedCardsList[i].CardBackBoxCollider2D.enabled = false;
            }
            if (!washedCardsList[washedCardsList.Count - 1].CardBackBoxCollider2D.enabled)
            {
                washedCardsList[washedCardsList.Count - 1].CardBackBoxCollider2D.enabled = true;
            }
        }
    }
}
