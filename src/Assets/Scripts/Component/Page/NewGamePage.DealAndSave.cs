/*
 * Builds, shuffles, deals, saves and restores the 52 PokerCard objects that NewGamePage lays out
 * as a solitaire table. WashCards draws the cards at random from initialCardsList into
 * washedCardsList, and records that order in GameData's restart list. InitialRestartCards later
 * rebuilds the same order from that list. DealCards expects exactly 52 cards in washedCardsList
 * and moves 28 of them from its end into seven columns holding 1 to 7 cards. GameDataSave flattens
 * the washed pile, the open pile, the seven deal columns and the four collection piles into
 * thirteen PokerCardOptions lists, plus the undo steps, inside GameData. GameDataGet calls
 * ClearLists and then rebuilds live cards from those same lists.
 */
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

using Color = UnityEngine.Color;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Sprite = UnityEngine.Sprite;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        /// <summary>
        /// 初始化处理(正常初始化)
        /// </summary>
        private void InitialCards()
        {
            // Four loops, one per suit, build the deck in the order Spade, Heart, Club, Diamond,
            // with numbers 1 to 13 in each suit; every card starts at initCardPos under
            // WashCardsStorageTransform.
            for (int i = 1; i <= 13; i++)
            {
                PokerCard card =
                    Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                        .GetComponent<PokerCard>();
                card.transform.SetParent(WashCardsStorageTransform);
                card.Initialize(Suit.Spade, i);
                // Depth rises by 5 per card within a suit, so Spade 1 gets 5 and Spade 13 gets 65;
                // each later suit adds another 65.
                card.CurrentDepth = 5*i;
                card.TargetPosition = initCardPos;
                card.CurentPosition = card.TargetPosition;
                // Every card created in this file gets the same four handlers, all of them methods
                // of this page.
                card.OnCardBackPressAction = ClickCardBackToOpen;
                card.OnCardSelectedAction = OnPlayerSelected;
                card.OnCardReleaseAction = OnPlayerRelease;
                card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                // initialCardsList holds the unshuffled deck that WashCards empties.
                initialCardsList.Add(card);
            }
            for (int i = 1; i <= 13; i++)
            {
                PokerCard card =
                    Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                        .GetComponent<PokerCard>();
                card.transform.SetParent(WashCardsStorageTransform);
                card.Initialize(Suit.Heart, i);
                // Hearts follow the 13 spades: Heart 1 gets 5 + 65 = 70 and Heart 13 gets 130.
                card.CurrentDepth = 5*i + 13*5;
                card.TargetPosition = initCardPos;
                card.CurentPosition = card.TargetPosition;
                card.OnCardBackPressAction = ClickCardBackToOpen;
                card.OnCardSelectedAction = OnPlayerSelected;
                card.OnCardReleaseAction = OnPlayerRelease;
                card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(card);
            }
            for (int i = 1; i <= 13; i++)
            {
                PokerCard card =
                    Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                        .GetComponent<PokerCard>();
                card.transform.SetParent(WashCardsStorageTransform);
                card.Initialize(Suit.Club, i);
                // Clubs take depths 135 to 195.
                card.CurrentDepth = 5*i + 13*2*5;
                card.TargetPosition = initCardPos;
                card.CurentPosition = card.TargetPosition;
                card.OnCardBackPressAction = ClickCardBackToOpen;
                card.OnCardSelectedAction = OnPlayerSelected;
                card.OnCardReleaseAction = OnPlayerRelease;
                card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(card);
            }
            for (int i = 1; i <= 13; i++)
            {
                PokerCard card =
                    Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                        .GetComponent<PokerCard>();
                card.transform.SetParent(WashCardsStorageTransform);
                card.Initialize(Suit.Diamond, i);
                // Diamonds take depths 200 to 260, the deepest values in the fresh deck.
                card.CurrentDepth = 5*i + 13*3*5;
                card.TargetPosition = initCardPos;
                card.CurentPosition = card.TargetPosition;
                card.OnCardBackPressAction = ClickCardBackToOpen;
                card.OnCardSelectedAction = OnPlayerSelected;
                card.OnCardReleaseAction = OnPlayerRelease;
                card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                initialCardsList.Add(card);
            }
        }

        /// <summary>
        /// 初始化处理(读取数据初始化)
        /// </summary>
        private void InitialRestartCards()
        {
            // Recreates the deck in the order WashCards appended to PokerCardsListForRestart, so
            // the same deal can be replayed; that list must hold at least 52 entries.
            for (int i = 0; i < 52; i++)
            {
                PokerCard card =
                    Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                        .GetComponent<PokerCard>();
                card.transform.SetParent(WashCardsStorageTransform);
                card.Initialize(Data.GameData.Instance.PokerCardsListForRestart[i].CardSuit,
                    Data.GameData.Instance.PokerCardsListForRestart[i].CardNumber);
                // Depth follows list order, from 5 for the first card to 260 for the last, which
                // is the card DealCards takes first.
                card.CurrentDepth = i*5 + 5;
                card.TargetPosition = initCardPos;
                card.CurentPosition = card.TargetPosition;
                // Column -2 marks a card in washedCardsList; GameDataSave writes the same value
                // for that pile.
                card.CardColumn = -2;
                // CardIndex is the card's position in washedCardsList, which equals i when the
                // list starts empty.
                card.CardIndex = washedCardsList.Count;
                card.OnCardBackPressAction = ClickCardBackToOpen;
                card.OnCardSelectedAction = OnPlayerSelected;
                card.OnCardReleaseAction = OnPlayerRelease;
                card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                // The shadow is hidden on each rebuilt card before it joins the pile.
                card.SetShadowShow(false);
                washedCardsList.Add(card);
            }
            CheckDeckCardRender();
        }

        /// <summary>
        /// 洗牌
        /// </summary>
        private void WashCards()
        {
            // Shuffles only a complete deck; with any other count, both lists are left untouched.
            if (initialCardsList.Count != 52)
            {
                return;
            }
            if (initialCardsList.Count > 0)
            {
                // Draws without replacement: each pass moves one of the remaining cards to the end
                // of washedCardsList, and i counts the cards still left, from 52 down to 1.
                for (int i = initialCardsList.Count; i > 0; i--)
                {
                    PokerCardsForRestart card = new PokerCardsForRestart();
                    // Random.Range with int bounds excludes the upper bound, so randomVal is
                    // always a valid index into the shrinking list.
                    int randomVal = Random.Range(0, initialCardsList.Count);
                    PokerCard tempCard = initialCardsList[randomVal];
                    // The first card drawn gets depth (52 - 52)*5 = 0 and the last gets (52 - 1)*5
                    // = 255, so depth grows with position in washedCardsList.
                    tempCard.CurrentDepth = (52 - i)*5;
                    tempCard.CardColumn = -2;
                    // CardIndex is set before the Add, so it equals the index the card takes in
                    // washedCardsList.
                    tempCard.CardIndex = washedCardsList.Count;
                    washedCardsList.Add(tempCard);
                    // The target is set to the card's current position, so the draw itself gives
                    // the card no new destination.
                    tempCard.TargetPosition = tempCard.CurentPosition = tempCard.CurentPosition;
                    card.CardSuit = tempCard.CardSuit;
                    card.CardNumber = tempCard.CardNumber;
                    // Entries are appended in draw order, which is the order InitialRestartCards
                    // rebuilds from.
                    Data.GameData.Instance.PokerCardsListForRestart.Add(card);
                    initialCardsList.RemoveAt(randomVal);
                }
            }
            for (int index = 0;
                index < washedCardsList.Count;
                index++)
            {
                // Only the last card, the one DealCards takes first, is rendered with true.
                washedCardsList[index]
                    .RenderCard(index == washedCardsList.Count - 1);
            }
        }

        /// <summary>
        /// 发牌
        /// </summary>
        private void DealCards()
        {
            // Deals only from a full 52-card pile; the 24 cards left afterwards stay in
            // washedCardsList.
            if (washedCardsList.Count != 52)
            {
                return;
            }
            GameRoot.Instance.PlayOneShot("deal");
            // Screen auto-rotation is switched off through DeviceChange before any card is dealt.
            DeviceChange.ScreenAutoRotateSetting(false, false);
            // timeOffset adds up the value each DealCard call returns, so each card's MoveDelay is
            // the sum of the values for the cards dealt before it.
            float timeOffset = 0.0f;

            // Deals row by row: row r puts one card on each column from r to 6, which gives
            // 7+6+5+4+3+2+1 = 28 cards and leaves column c with c + 1 cards.
            for (int rowIndex = 0; rowIndex < 7; rowIndex++)
            {
                for (int columns = rowIndex; columns < 7; columns++)
                {
                    // Always takes the last card of washedCardsList; at the 28th deal 25 cards
                    // remain, so the Count - 2 card passed to DealCard always exists.
                    PokerCard card = washedCardsList[washedCardsList.Count - 1];
                    card.CardColumn = columns;
                    // CardIndex records the row, which is also the card's position within its
                    // column.
                    card.CardIndex = rowIndex;
                    // The back collider and dragging are turned off for each dealt card.
                    card.CardBackBoxCollider2D.enabled = false;
                    card.IsInGamePool = true;
                    card.DragAndDropController.IsEnable = false;
                    card.DragOrNot = false;
                    card.MoveDelay = timeOffset;
                    // Columns are spaced dealcardAreaIntervalX apart, and each row sits one
                    // dealcardAreaBackIntervalY lower than the row above.
                    Vector3 movePos =
                        new Vector3(dealCardsPosition.x + dealcardAreaIntervalX*columns,
                            dealCardsPosition.y - dealcardAreaBackIntervalY*rowIndex);
                    // For example, row 0 gives 500 + 49*5 = 745 on every column, row 2 column 4
                    // gives 500 + 41*5 = 705, and row 6 column 6 gives 500 + 13*5 = 565.
                    card.CurrentDepth = 500 + (49 - rowIndex*columns)*5;
                    card.mTransform.SetParent(DealCardsStorageTransform);
                    // SetAsFirstSibling moves the card to the front of DealCardsStorageTransform's
                    // child list.
                    card.mTransform.SetAsFirstSibling();
                    // The third argument is true exactly when columns equals rowIndex, which marks
                    // the last card that column will receive. The fourth is the column's current
                    // size times 5 plus 5, so 5 for its first card and 10 for its second.
                    timeOffset += card.DealCard(movePos, timeOffset, columns == rowIndex,
                        DealCardsTotalList[columns].Count*5 + 5,
                        washedCardsList[washedCardsList.Count - 2]);
                    DealCardsTotalList[columns].Add(card);
                    // The card is removed only after it has been added to its column.
                    washedCardsList.RemoveAt(washedCardsList.Count - 1);
                }
            }

            // dealCardTime keeps the summed offset after all 28 cards, the total time of the deal.
            dealCardTime = timeOffset;
            // A pending continue or restart is used up by this deal, so both flags end false.
            if (Data.GameData.Instance.IsContinue)
            {
                Data.GameData.Instance.IsContinue = false;
            }
            if (Data.GameData.Instance.IsRestart)
            {
                Data.GameData.Instance.IsRestart = false;
            }
            // Colliders of the 24 cards left in washedCardsList are refreshed now that the pile
            // has changed.
            RefreshWashedCardListCollider();
        }

        /// <summary>
        /// 开启一轮新游戏
        /// </summary>
        public void StartANewGame()
        {
            // Only clears the continue flag; no card is touched here.
            Data.GameData.Instance.IsContinue = false;
        }

        /// <summary>
        /// 保存游戏数据
        /// </summary>
        public void GameDataSave()
        {
            // Selected cards are cancelled first, before any pile is read.
            CancelSelectCardList(true);
            // The thirteen lists are added in a fixed order that GameDataGet relies on: 0 is the
            // washed pile, 1 the open pile, 2 to 8 the seven deal columns and 9 to 12 the four
            // collection piles.
            Data.GameData.Instance.PokerCardOptionsLists = new List<List<PokerCardOptions>>();
            List<PokerCardOptions> washedList = new List<PokerCardOptions>();
            List<PokerCardOptions> openList = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList0 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList1 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList2 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList3 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList4 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList5 = new List<PokerCardOptions>();
            List<PokerCardOptions> dealTotalList6 = new List<PokerCardOptions>();
            List<PokerCardOptions> collectionTotalList0 = new List<PokerCardOptions>();
            List<PokerCardOptions> collectionTotalList1 = new List<PokerCardOptions>();
            List<PokerCardOptions> collectionTotalList2 = new List<PokerCardOptions>();
            List<PokerCardOptions> collectionTotalList3 = new List<PokerCardOptions>();
            Data.GameData.Instance.PokerCardOptionsLists.Add(washedList);
            Data.GameData.Instance.PokerCardOptionsLists.Add(openList);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList0);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList1);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList2);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList3);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList4);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList5);
            Data.GameData.Instance.PokerCardOptionsLists.Add(dealTotalList6);
            Data.GameData.Instance.PokerCardOptionsLists.Add(collectionTotalList0);
            Data.GameData.Instance.PokerCardOptionsLists.Add(collectionTotalList1);
            Data.GameData.Instance.PokerCardOptionsLists.Add(collectionTotalList2);
            Data.GameData.Instance.PokerCardOptionsLists.Add(collectionTotalList3);
            // Washed cards are always stored face down with column -2; Id is the card's index in
            // its pile, which GameDataGet turns back into depth 5*Id + 5.
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    PokerCardOptions washCardsBean = new PokerCardOptions();
                    washCardsBean.Id = i;
                    washCardsBean.CardColumn = -2;
                    washCardsBean.Isback = true;
                    washCardsBean.CardSuit = washedCardsList[i].CardSuit;
                    washCardsBean.CardNumber = washedCardsList[i].CardNumber;
                    washCardsBean.CardPosition = washedCardsList[i].CurentPosition;
                    GameData.Instance.PokerCardOptionsLists[0].Add(washCardsBean);
                }
            }
            // Open cards are stored face up with column -1.
            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    PokerCardOptions openCardsBean = new PokerCardOptions();
                    openCardsBean.Id = i;
                    openCardsBean.CardColumn = -1;
                    openCardsBean.Isback = false;
                    openCardsBean.CardSuit = OpenCardsList[i].CardSuit;
                    openCardsBean.CardNumber = OpenCardsList[i].CardNumber;
                    openCardsBean.CardPosition = OpenCardsList[i].CurentPosition;
                    GameData.Instance.PokerCardOptionsLists[1].Add(openCardsBean);
                }
            }
            // Deal cards keep their own IsBack value; column j goes to list j + 2, so only seven
            // columns fit the lists built above.
            for (int j = 0; j < DealCardsTotalList.Count; j++)
            {
                if (DealCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < DealCardsTotalList[j].Count; i++)
                    {
                        PokerCardOptions dealCardsBean = new PokerCardOptions();
                        dealCardsBean.Id = i;
                        dealCardsBean.CardColumn = j;
                        dealCardsBean.Isback = DealCardsTotalList[j][i].IsBack;
                        dealCardsBean.CardSuit = DealCardsTotalList[j][i].CardSuit;
                        dealCardsBean.CardNumber = DealCardsTotalList[j][i].CardNumber;
                        dealCardsBean.CardPosition = DealCardsTotalList[j][i].CurentPosition;
                        GameData.Instance.PokerCardOptionsLists[j + 2].Add(dealCardsBean);
                    }
                }
            }
            // Collection pile j is written to list j + 9 with CardColumn j + 7, so piles 0 to 3
            // get columns 7 to 10; all of their cards are stored face up.
            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                if (CollectionCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < CollectionCardsTotalList[j].Count; i++)
                    {
                        PokerCardOptions collectionCardsBean = new PokerCardOptions();
                        collectionCardsBean.Id = i;
                        collectionCardsBean.CardColumn = j + 7;
                        collectionCardsBean.Isback = false;
                        collectionCardsBean.CardSuit = CollectionCardsTotalList[j][i].CardSuit;
                        collectionCardsBean.CardNumber = CollectionCardsTotalList[j][i].CardNumber;
                        collectionCardsBean.CardPosition = CollectionCardsTotalList[j][i].CurentPosition;
                        GameData.Instance.PokerCardOptionsLists[j + 9].Add(collectionCardsBean);
                    }
                }
            }

            // The saved undo history is replaced rather than merged: the old entries are cleared,
            // and each StepAction is copied field by field into a new object.
            if (Data.GameData.Instance.stepActions.Count > 0)
            {
                Data.GameData.Instance.stepActions.Clear();
            }
            for (int i = 0; i < StepActions.Count; i++)
            {
                Data.GameData.Instance.stepActions.Add(new Component.Element.StepAction()
                {
                    CardCount = StepActions[i].CardCount,
                    From = StepActions[i].From,
                    IsResetWashedList = StepActions[i].IsResetWashedList,
                    PreCardIsBack = StepActions[i].PreCardIsBack,
                    To = StepActions[i].To
                });
            }
            // StartCalcTime is cleared before Save, so the persisted data carries it as false.
            Data.GameData.Instance.StartCalcTime = false;

            // Save runs last, after every pile list and the step history are in place.
            Data.GameData.Instance.Save();
        }

        /// <summary>
        /// 获取游戏数据
        /// </summary>
        public void GameDataGet()
        {
            // ClearLists runs first, so the restored cards replace the cards the page holds
            // instead of being added to them.
            ClearLists();
            // The index k selects the pile in the order GameDataSave writes the lists; any list
            // past index 12 matches no branch and is skipped.
            for (int k = 0; k < Data.GameData.Instance.PokerCardOptionsLists.Count; k++)
            {
                if (k == 0)
                {
                    if (Data.GameData.Instance.PokerCardOptionsLists[k].Count > 0)
                    {
                        for (int i = 0; i < Data.GameData.Instance.PokerCardOptionsLists[k].Count; i++)
                        {
                            PokerCard card =
                                Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                                    .GetComponent<PokerCard>();
                            card.transform.SetParent(WashCardsStorageTransform);
                            PokerCardOptions options = Data.GameData.Instance.PokerCardOptionsLists[k][i];
                            card.Initialize(options.CardSuit, options.CardNumber);
                            // Depth is rebuilt from the saved Id: 5 for Id 0, 10 for Id 1, and so
                            // on.
                            card.CurrentDepth = 5*options.Id + 5;
                            // Saved positions are used only when CommonSetting.UpdateSite is true;
                            // otherwise every washed card goes back to initCardPos.
                            if (!CommonSetting.Instance.UpdateSite)
                            {
                                card.TargetPosition = initCardPos;
                                card.CurentPosition = card.TargetPosition;
                            }
                            else
                            {
                                card.TargetPosition = options.CardPosition;
                                card.CurentPosition = card.TargetPosition;
                            }

                            card.IsBack = options.Isback;
                            card.CardColumn = options.CardColumn;
                            card.OnCardBackPressAction = ClickCardBackToOpen;
                            card.OnCardSelectedAction = OnPlayerSelected;
                            card.OnCardReleaseAction = OnPlayerRelease;
                            card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            washedCardsList.Add(card);
                        }
                        // Colliders are refreshed once, after the whole pile is rebuilt.
                        RefreshWashedCardListCollider();
                    }
                }
                else if (k == 1)
                {
                    if (Data.GameData.Instance.PokerCardOptionsLists[k].Count > 0)
                    {
                        for (int i = 0; i < Data.GameData.Instance.PokerCardOptionsLists[k].Count; i++)
                        {
                            PokerCard card =
                                Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                                    .GetComponent<PokerCard>();
                            card.transform.SetParent(OpenListStorageTransform);
                            PokerCardOptions options = Data.GameData.Instance.PokerCardOptionsLists[k][i];
                            card.Initialize(options.CardSuit, options.CardNumber);
                            card.CurrentDepth = 5*options.Id + 5;
                            // Open cards always take their saved position, whatever the settings.
                            card.TargetPosition = options.CardPosition;
                            card.CurentPosition = card.TargetPosition;
                            card.IsBack = options.Isback;
                            card.CardColumn = options.CardColumn;
                            card.IsInGamePool = true;
                            card.OnCardBackPressAction = ClickCardBackToOpen;
                            card.OnCardSelectedAction = OnPlayerSelected;
                            card.OnCardReleaseAction = OnPlayerRelease;
                            card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            OpenCardsList.Add(card);
                        }
                        // As with the washed pile, the open pile's colliders are refreshed once,
                        // after the loop.
                        RefreshOpenListCollider();
                    }
                }
                else if (k > 1 && k < 9)
                {
                    if (Data.GameData.Instance.PokerCardOptionsLists[k].Count > 0)
                    {
                        // curBackIndex counts the face-down cards and curUndercardIndex the
                        // face-up cards seen so far in this column; positions here are recomputed
                        // from these counts, not read from the save.
                        int curBackIndex = 0;
                        int curUndercardIndex = 0;
                        for (int i = 0; i < Data.GameData.Instance.PokerCardOptionsLists[k].Count; i++)
                        {
                            PokerCard card =
                                Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                                    .GetComponent<PokerCard>();
                            card.transform.SetParent(DealAreaStorageTransforms[k - 2]);
                            PokerCardOptions options = Data.GameData.Instance.PokerCardOptionsLists[k][i];
                            card.Initialize(options.CardSuit, options.CardNumber);
                            card.CurrentDepth = 5*options.Id + 5;
                            card.IsBack = options.Isback;
                            if (!card.IsBack)
                            {
                                curUndercardIndex++;
                            }
                            else
                            {
                                curBackIndex++;
                            }
                            // While at most one face-up card has been seen, the card sits i back
                            // gaps below the column's base. For example, with 3 backs followed by
                            // a face card, that face card at i = 3 also gets 3 gaps.
                            if (curUndercardIndex <= 1)
                            {
                                card.TargetPosition = new Vector3(dealCardsPosition.x + dealcardAreaIntervalX*(k - 2),
                                    dealCardsPosition.y - dealcardAreaBackIntervalY*i);
                            }
                            else
                            {
                                // Each later face card sits one wider dealcardAreaIntervalY below
                                // the card above it, as a move lays it. For example, with i = 5 and
                                // 3 backs: y = base - 3*backGap - 2*faceGap.
                                card.TargetPosition = new Vector3(dealCardsPosition.x + dealcardAreaIntervalX*(k - 2),
                                    dealCardsPosition.y - dealcardAreaBackIntervalY*curBackIndex -
                                    dealcardAreaIntervalY*(i - curBackIndex));
                            }
                            card.CurentPosition = card.TargetPosition;
                            // Face-down column cards get their back collider disabled, as in
                            // DealCards.
                            if (card.IsBack)
                            {
                                card.CardBackBoxCollider2D.enabled = false;
                            }
                            card.CardColumn = options.CardColumn;
                            card.IsInGamePool = true;
                            card.OnCardBackPressAction = ClickCardBackToOpen;
                            card.OnCardSelectedAction = OnPlayerSelected;
                            card.OnCardReleaseAction = OnPlayerRelease;
                            card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            DealCardsTotalList[k - 2].Add(card);
                        }
                    }
                }
                else if (k >= 9 && k < 13)
                {
                    if (Data.GameData.Instance.PokerCardOptionsLists[k].Count > 0)
                    {
                        for (int i = 0; i < Data.GameData.Instance.PokerCardOptionsLists[k].Count; i++)
                        {
                            PokerCard card =
                                Instantiate(Res.GameObjects("NewPokerCard"), new Vector3(0, 0, 0), Quaternion.identity)
                                    .GetComponent<PokerCard>();
                            card.transform.SetParent(CollectAreaStorageTransforms[k - 9]);
                            PokerCardOptions options = Data.GameData.Instance.PokerCardOptionsLists[k][i];
                            card.Initialize(options.CardSuit, options.CardNumber);
                            card.CurrentDepth = 5*options.Id + 5;
                            // Saved positions are used only when both RefreshCollectSite and
                            // UpdateSite are true; otherwise each pile takes the fixed end
                            // position chosen by k.
                            if (!CommonSetting.Instance.RefreshCollectSite ||
                                !CommonSetting.Instance.UpdateSite)
                            {
                                Vector3 pilePos = firstEndPos;
                                // k 9 keeps firstEndPos as the default value of pilePos.
                                switch (k)
                                {
                                    case 10:
                                        pilePos = secondEndPos;
                                        break;
                                    case 11:
                                        pilePos = thirdEndPos;
                                        break;
                                    case 12:
                                        pilePos = fourthEndPos;
                                        break;
                                }
                                card.TargetPosition = pilePos;
                                card.CurentPosition = card.TargetPosition;
                            }
                            else
                            {
                                card.TargetPosition = options.CardPosition;
                                card.CurentPosition = card.TargetPosition;
                            }
                            card.IsBack = options.Isback;
                            card.CardColumn = options.CardColumn;
                            card.IsInGamePool = true;
                            card.OnCardBackPressAction = ClickCardBackToOpen;
                            card.OnCardSelectedAction = OnPlayerSelected;
                            card.OnCardReleaseAction = OnPlayerRelease;
                            card.OnCardDoubleClickAction = OnPlayerDoubleClick;
                            CollectionCardsTotalList[k - 9].Add(card);
                        }
                    }
                }
            }
        
            // With the cards in place, the counters and the undo history come next; StepActions is
            // filled with new StepAction objects rather than the saved ones.
            stepCountsNumber.text = GameData.Instance.steps.ToString();
            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }
            for (int i = 0; i < GameData.Instance.stepActions.Count; i++)
            {
                StepActions.Add(new Component.Element.StepAction()
                {
                    CardCount = GameData.Instance.stepActions[i].CardCount,
                    From = GameData.Instance.stepActions[i].From,
                    IsResetWashedList = GameData.Instance.stepActions[i].IsResetWashedList,
                    PreCardIsBack = GameData.Instance.stepActions[i].PreCardIsBack,
                    To = GameData.Instance.stepActions[i].To
                });
            }
            // score and clockTime take the saved values; the clock label shows the saved display
            // string rather than text formatted from clockTime.
            score = Data.GameData.Instance.score;
            scoreValueNumber.text = Data.GameData.Instance.score.ToString();
            clockTime = Data.GameData.Instance.playTotalTime;
            clockValueNumber.text = Data.GameData.Instance.playTimeShow;
            // The game state becomes Playing only after all piles and counters are loaded.
            Data.GameData.Instance.state = Data.GameState.Playing;

            // The undo button is enabled and its text turned white only when there is history to
            // undo; it is not disabled here when the history is empty.
            if(StepActions.Count>0 && !btnPopStep.interactable){
				btnPopStep.interactable=true;
				btnPopStepText.color=new Color(1,1,1);
			}
        }

        /// <summary>
        /// 清理UI元素
        /// </summary>
        public void ClearLists()
        {
            // Destroys the game object of each card in every pile and then empties the lists;
            // Unity's Destroy takes effect at the end of the frame, so the objects outlive the
            // list entries briefly.
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    Destroy(washedCardsList[i].gameObject);
                }
                washedCardsList.Clear();
            }

            // SelectedCardsList is the only list checked for null before use.
            if (SelectedCardsList != null && SelectedCardsList.Count > 0)
            {
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    Destroy(SelectedCardsList[i].gameObject);
                }
                SelectedCardsList.Clear();
            }
            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    Destroy(OpenCardsList[i].gameObject);
                }
                OpenCardsList.Clear();
            }
            for (int j = 0; j < DealCardsTotalList.Count; j++)
            {
                if (DealCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < DealCardsTotalList[j].Count; i++)
                    {
                        Destroy(DealCardsTotalList[j][i].gameObject);
                    }
                    DealCardsTotalList[j].Clear();
                }
            }
            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                if (CollectionCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < CollectionCardsTotalList[j].Count; i++)
                    {
                        Destroy(CollectionCardsTotalList[j][i].gameObject);
                    }
                }
                // Each collection pile is cleared whether or not it held cards.
                CollectionCardsTotalList[j].Clear();
            }
        }

        /// <summary>
        /// 刷新牌面
        /// </summary>
        public void RefreshCardFace()
        {
            // Calls RefreshCardFace on each card in the washed pile, the open pile, the deal
            // columns and the collection piles, in that order.
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    washedCardsList[i].RefreshCardFace();
                }
            }
            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].RefreshCardFace();
                }
            }
            for (int j = 0; j < DealCardsTotalList.Count; j++)
            {
                if (DealCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < DealCardsTotalList[j].Count; i++)
                    {
                        DealCardsTotalList[j][i].RefreshCardFace();
                    }
                }
            }
            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                if (CollectionCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < CollectionCardsTotalList[j].Count; i++)
                    {
                        CollectionCardsTotalList[j][i].RefreshCardFace();
                    }
                }
            }
        }

        /// <summary>
        /// 刷新牌背面
        /// </summary>
        public void RefreshCardBack()
        {
            // Walks the same piles in the same order as RefreshCardFace, calling RefreshCardBack
            // on each card.
            if (washedCardsList.Count > 0)
            {
                for (int i = 0; i < washedCardsList.Count; i++)
                {
                    washedCardsList[i].RefreshCardBack();
                }
            }
            if (OpenCardsList.Count > 0)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].RefreshCardBack();
                }
            }
            for (int j = 0; j < DealCardsTotalList.Count; j++)
            {
                if (DealCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < DealCardsTotalList[j].Count; i++)
                    {
                        DealCardsTotalList[j][i].RefreshCardBack();
                    }
                }
            }
            for (int j = 0; j < CollectionCardsTotalList.Count; j++)
            {
                if (CollectionCardsTotalList[j].Count > 0)
                {
                    for (int i = 0; i < CollectionCardsTotalList[j].Count; i++)
                    {
                        CollectionCardsTotalList[j][i].RefreshCardBack();
                    }
                }
            }
        }
    }
}
