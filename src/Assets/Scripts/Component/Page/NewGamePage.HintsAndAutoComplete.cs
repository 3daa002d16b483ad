/*
 * Finds the moves still open in a seven-column solitaire layout, deals cards from the face-down
 * stock to the open pile, and decides when the game is lost or can be finished automatically. The
 * Check* methods share the flag haveCanMoveCards. When showHint is true they also append HintObj
 * entries naming a source and a destination: tableau columns 0 to 6, -1 for the open pile, -2 for
 * washedCardsList, and each collection pile as 7 plus its index. CheckOpenListToOpen and
 * CheckOpenList return at once if the flag is already set, so they only add something when the
 * checks run before them found nothing. ClickCardBackToOpen moves one card, or up to three in
 * cardMode 3, records a StepAction and lays out the open pile again. Once the stock is empty it
 * rescans and calls either Lose or CheckCanAutoCollect, which simulates collecting every card and
 * slides the auto-complete button in or out.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Page
{
	public partial class NewGamePage : MonoBehaviour
	{
		/// <summary>
		/// Tableau-to-tableau moves. For each column's bottom card, it looks in every other column
		/// for a face-up card one rank lower and of a different colour that is the first face-up
		/// card of its column, so the whole face-up run from it can go under that bottom card.
		/// BelongToTheSameListPattern filters the pair of bottom cards first. An empty column
		/// instead accepts a face-up king from another column.
		/// </summary>
		private void CheckGameColumns(bool showHint = true)
		{
			for (int index = 0; index < DealCardsTotalList.Count; index++)
			{
				if (DealCardsTotalList[index].Count > 0)
				{
					PokerCard pcard = DealCardsTotalList[index][DealCardsTotalList[index].Count - 1];
					// Example: a bottom card of 8 makes the search look for a 7 whose colour
					// differs from the 8's.
					int tempNumber = pcard.CardNumber - 1;
					string tempColor = pcard.CardColor;
					for (int i = 0; i < DealCardsTotalList.Count; i++)
					{
						if ((i != index)
						    && (DealCardsTotalList[i].Count != 0))
						{
							if (BelongToTheSameListPattern(pcard, DealCardsTotalList[i][DealCardsTotalList[i].Count - 1]))
							{
								for (int j = 0; j < DealCardsTotalList[i].Count; j++)
								{
									if (!DealCardsTotalList[i][j].IsBack)
									{
										if ((DealCardsTotalList[i][j].CardNumber == tempNumber) &&
										    (!DealCardsTotalList[i][j].CardColor.Equals(tempColor)))
										{
											// The card qualifies only if it starts the face-up
											// part of its column. In [back, back, 7, 6] the 7 sits
											// at j = 2 below a face-down card and counts. A 7 with
											// a face-up card above it is skipped.
											if (j == 0)
											{
												if (showHint)
												{
													HintObjList.Add(new HintObj(i, index,false));
												}
												haveCanMoveCards = true;
											}
											else
											{
												if (DealCardsTotalList[i][j - 1].IsBack)
												{
													if (showHint)
													{
														HintObjList.Add(new HintObj(i, index,false));
													}
													haveCanMoveCards = true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				else if (DealCardsTotalList[index].Count == 0)
				{
					for (int i = 0; i < DealCardsTotalList.Count; i++)
					{
						if ((i != index) && (DealCardsTotalList[i].Count != 0))
						{
							for (int j = 0; j < DealCardsTotalList[i].Count; j++)
							{
								// j > 0 leaves out a king that already lies first in its column,
								// so only kings with cards above them are offered to an empty
								// column.
								if ((!DealCardsTotalList[i][j].IsBack) &&
								    (DealCardsTotalList[i][j].CardNumber == 13) && (j > 0))
								{
									if (showHint)
									{
										HintObjList.Add(new HintObj(i, index,false));
									}
									haveCanMoveCards = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The open pile's top card onto the tableau: a king fits an empty column, any other card
		/// fits under a bottom card one rank higher of a different colour. Every matching column
		/// adds its own hint, with the open pile (-1) as source.
		/// </summary>
		private void CheckOpenListLastOneToGamePool(bool showHint = true)
		{
			if (OpenCardsList.Count > 0)
			{
				PokerCard pcard = OpenCardsList[OpenCardsList.Count - 1];
				for (int index = 0; index < DealCardsTotalList.Count; index++)
				{
					if (DealCardsTotalList[index].Count == 0)
					{
						if (pcard.CardNumber == 13)
						{
							if (showHint)
							{
								HintObjList.Add(new HintObj(-1, index,true));
							}
							haveCanMoveCards = true;
						}
					}
					else if ((DealCardsTotalList[index].Count > 0) &&
					         (DealCardsTotalList[index][DealCardsTotalList[index].Count - 1].CardNumber == pcard.CardNumber + 1) &&
					         (!DealCardsTotalList[index][DealCardsTotalList[index].Count - 1].CardColor.Equals(pcard.CardColor)))
					{
						if (showHint)
						{
							HintObjList.Add(new HintObj(-1, index,true));
						}
						haveCanMoveCards = true;
					}
				}
			}
		}

		/// <summary>
		/// The open pile's top card onto a collection pile: an ace fits an empty pile, any other
		/// card needs the same suit and one rank above the pile's top card, e.g. a 6 on a 5 of its
		/// suit.
		/// </summary>
		private void CheckOpenListLastOneToCollection(bool showHint = true)
		{
			if (OpenCardsList.Count > 0)
			{
				PokerCard pcard = OpenCardsList[OpenCardsList.Count - 1];
				for (int index = 0; index < CollectionCardsTotalList.Count; index++)
				{
					if (CollectionCardsTotalList[index].Count == 0)
					{
						if (pcard.CardNumber == 1)
						{
							if (showHint)
							{
								HintObjList.Add(new HintObj(-1, index + 7,true));
							}
							haveCanMoveCards = true;
							// Stopping at the first empty pile gives an ace one hint instead of
							// one per empty pile.
							break;
						}
					}
					else if (CollectionCardsTotalList[index].Count > 0)
					{
						PokerCard PokerCard = CollectionCardsTotalList[index][CollectionCardsTotalList[index].Count - 1];
						if ((PokerCard.CardSuit == pcard.CardSuit) && (pcard.CardNumber == PokerCard.CardNumber + 1))
						{
							haveCanMoveCards = true;
							if (showHint)
							{
								HintObjList.Add(new HintObj(-1, index + 7,true));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drawing from the stock counts as a move only when no other move was found and the stock
		/// still has cards. The hint runs from the stock (-2) to the open pile (-1).
		/// </summary>
		private void CheckOpenListToOpen(bool showHint)
		{
			if (this.haveCanMoveCards)
			{
				return;
			}
			if (this.washedCardsList.Count > 0)
			{
				this.haveCanMoveCards = true;
				if (showHint)
				{
					this.HintObjList.Add(new HintObj(-2, -1,true));
				}
			}
		}

		//条件2：牌堆到合集：检查是否有符合相同花色，降一级的合集
		private void CheckGameToCollectionList(bool showHint = true)
		{
			for (int i = 0; i < DealCardsTotalList.Count; i++)
			{
				if (DealCardsTotalList[i].Count == 0)
				{
					continue;
				}
				PokerCard pcard = DealCardsTotalList[i][DealCardsTotalList[i].Count - 1];
				for (int j = 0; j < CollectionCardsTotalList.Count; j++)
				{
					//收集区牌列为0 取出的牌为1时
					if (CollectionCardsTotalList[j].Count == 0)
					{
						if (pcard.CardNumber == 1)
						{
							haveCanMoveCards = true;
							if (showHint)
							{
								HintObjList.Add(new HintObj(i, j + 7,true));
							}
							// Same rule as for the open pile: an ace is hinted onto the first
							// empty pile only.
							break;
						}
					}
					else
					{
						// Example: a column ending in the 9 of a suit can go onto a pile whose top
						// card is the 8 of that suit.
						PokerCard curCollectionSelectedCards = CollectionCardsTotalList[j][CollectionCardsTotalList[j].Count - 1];
						if ((curCollectionSelectedCards.CardSuit == pcard.CardSuit) &&
						    (pcard.CardNumber == curCollectionSelectedCards.CardNumber + 1))
						{
							haveCanMoveCards = true;
							if (showHint)
							{
								HintObjList.Add(new HintObj(i, j + 7,true));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks for cards that are not playable now but would come to the top of the open pile by
		/// cycling through the stock. It tests the open pile, then the stock, then in cardMode 3
		/// both joined. The first card that CheckCardCanMove accepts stops the search and adds one
		/// hint from -2 to -3.
		/// </summary>
		private void CheckOpenList(bool showHint = true)
		{
			if (haveCanMoveCards)
			{
				return;
			}
			// The open-pile scan is skipped while flipCardCount is 1.
			if (OpenCardsList.Count > 0 && GameData.Instance.flipCardCount != 1)
			{
				if (Data.GameData.Instance.cardMode == 1)
				{
					// In cardMode 1 any open card but the top can come up again. The top card is
					// left out because the open-pile checks above already cover it.
					for (int i = 0; i < OpenCardsList.Count - 1; i++)
					{
						PokerCard PokerCard = OpenCardsList[i];
						haveCanMoveCards = CheckCardCanMove(PokerCard);
						if (haveCanMoveCards)
						{
							break;
						}
					}
				}
				else if (Data.GameData.Instance.cardMode == 3)
				{
					List<PokerCard> list = new List<PokerCard>();
					// In cardMode 3 only every third card, plus the last one, lands on top. With 7
					// cards: quotient 2, remainder 1, so it picks indices 2, 5 and 6. The loop
					// below skips the last entry, which is the current top, and tests 2 and 5.
					// With 6 cards it picks 2 and 5 and tests only 2.
					Int32 quotient = OpenCardsList.Count / 3;
					Int32 remainder = OpenCardsList.Count % 3;
					if ((quotient > 0) && (remainder > 0))
					{
						for (int i = 0; i < quotient; i++)
						{
							list.Add(OpenCardsList[((i + 1) * 3) - 1]);
						}
						list.Add(OpenCardsList[OpenCardsList.Count - 1]);
					}
					else if ((quotient > 0) && (remainder == 0))
					{
						for (int i = 0; i < quotient; i++)
						{
							list.Add(OpenCardsList[((i + 1) * 3) - 1]);
						}
					}
					else if ((quotient == 0) && (remainder > 0))
					{
						list.Add(OpenCardsList[OpenCardsList.Count - 1]);
					}
					for (int i = 0; i < list.Count - 1; i++)
					{
						PokerCard PokerCard = list[i];
						haveCanMoveCards = CheckCardCanMove(PokerCard);
						if (haveCanMoveCards)
						{
							break;
						}
					}
				}
				
			}
			if (haveCanMoveCards)
			{
				if (showHint)
				{
					HintObjList.Add(new HintObj(-2, -3, false));
				}
				return;
			}

			if (Data.GameData.Instance.cardMode == 1)
			{
				// In cardMode 1 every stock card can be drawn onto the open pile in turn, so every
				// one is tested.
				for (int i = 0; i < washedCardsList.Count; i++)
				{
					PokerCard PokerCard = washedCardsList[i];
					haveCanMoveCards = CheckCardCanMove(PokerCard);
					if (haveCanMoveCards)
					{
						break;
					}
				}
			}
			else if (Data.GameData.Instance.cardMode == 3)
			{
				if (washedCardsList.Count > 0)
				{
					List<PokerCard> list = new List<PokerCard>();
					// The stock's top is its last element, which ClickCardBackToOpen removes
					// first, so a draw of three leaves index Count-3 on top. With 7 cards this
					// picks 4 and 1, then index 0 for the final short draw. All picked cards are
					// tested here.
					Int32 quotient = washedCardsList.Count / 3;
					Int32 remainder = washedCardsList.Count % 3;
					if ((quotient > 0) && (remainder > 0))
					{
						for (int i = 0; i < quotient; i++)
						{
							list.Add(washedCardsList[washedCardsList.Count - (3 * (i + 1))]);
						}
						list.Add(washedCardsList[0]);
					}
					else if ((quotient > 0) && (remainder == 0))
					{
						for (int i = 0; i < quotient; i++)
						{
							list.Add(washedCardsList[washedCardsList.Count - (3 * (i + 1))]);
						}
					}
					else if ((quotient == 0) && (remainder > 0))
					{
						list.Add(washedCardsList[0]);
					}
					for (int i = 0; i < list.Count; i++)
					{
						PokerCard PokerCard = list[i];
						haveCanMoveCards = CheckCardCanMove(PokerCard);
						if (haveCanMoveCards)
						{
							break;
						}
					}
				}
			}
			if (haveCanMoveCards)
			{
				if (showHint)
				{
					HintObjList.Add(new HintObj(-2, -3, false));
				}
				return;
			}
			// The joined scan below runs only in cardMode 3 with flipCardCount other than 1.
			if (GameData.Instance.cardMode != 3)
			{
				return;
			}

			if (GameData.Instance.flipCardCount == 1)
			{
				return;
			}

			// Joins the open pile in its own order with the stock in draw order (last element
			// first). It then picks every third card plus the final one, and tests all picks but
			// the last. Example: 2 open and 6 stock cards give 8, so it picks 2, 5 and 7 and tests
			// 2 and 5.
			if (washedCardsList.Count > 0)
			{
				int cardsCount = OpenCardsList.Count + washedCardsList.Count;
				List<PokerCard> list = new List<PokerCard>();
				List<PokerCard> tempCardsList = new List<PokerCard>();

				for (int i = 0; i < OpenCardsList.Count; i++)
				{
					tempCardsList.Add(OpenCardsList[i]);
				}
				for (int i = washedCardsList.Count - 1; i >= 0; i--)
				{
					tempCardsList.Add(washedCardsList[i]);
				}
				Int32 quotient = cardsCount / 3;
				Int32 remainder = cardsCount % 3;
				if ((quotient > 0) && (remainder > 0))
				{
					for (int i = 0; i < quotient; i++)
					{
						list.Add(tempCardsList[((i + 1) * 3) - 1]);
					}
					list.Add(tempCardsList[tempCardsList.Count - 1]);
				}
				else if ((quotient > 0) && (remainder == 0))
				{
					for (int i = 0; i < quotient; i++)
					{
						list.Add(tempCardsList[((i + 1) * 3) - 1]);
					}
				}
				else if ((quotient == 0) && (remainder > 0))
				{
					list.Add(tempCardsList[tempCardsList.Count - 1]);
				}

				for (int i = 0; i < list.Count - 1; i++)
				{
					PokerCard PokerCard = list[i];
					haveCanMoveCards = CheckCardCanMove(PokerCard);
					if (haveCanMoveCards)
					{
						break;
					}
				}
			}
			if (haveCanMoveCards)
			{
				if (showHint)
				{
					HintObjList.Add(new HintObj(-2, -3, false));
				}
			}
		}

		/// <summary>
		/// Returns true as soon as the card fits anywhere. On the tableau a king fits an empty
		/// column, other cards need a bottom card one rank higher of a different colour. On a
		/// collection pile an ace fits an empty pile, other cards need the same suit one rank up.
		/// It changes no state, and it returns false when nothing fits.
		/// </summary>
		private bool CheckCardCanMove(PokerCard tempCard)
		{
			for (int index = 0; index < DealCardsTotalList.Count; index++)
			{
				if (DealCardsTotalList[index].Count == 0)
				{
					if (tempCard.CardNumber == 13)
					{
						return true;
					}
				}
				else
				{
					if ((DealCardsTotalList[index].Count > 0)
					    && (DealCardsTotalList[index][DealCardsTotalList[index].Count - 1].CardNumber ==
					        tempCard.CardNumber + 1) &&
					    (!DealCardsTotalList[index][DealCardsTotalList[index].Count - 1].CardColor.Equals(tempCard.CardColor)))
					{
						return true;
					}
				}
			}
			for (int i = 0; i < CollectionCardsTotalList.Count; i++)
			{
				if (CollectionCardsTotalList[i].Count == 0)
				{
					if (tempCard.CardNumber == 1)
					{
						return true;
					}
				}
				else
				{
					PokerCard PokerCard = CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1];
					if ((PokerCard.CardSuit == tempCard.CardSuit) && (tempCard.CardNumber == PokerCard.CardNumber + 1))
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Every open card is snapped to the left slot, one interval left of openCardPos, by
		/// setting both its target and current position. The top three then get targets fanned at
		/// one interval left of openCardPos, at openCardPos and one interval right. With two cards
		/// the targets are the left slot and openCardPos. A single card stays at the left slot.
		/// </summary>
		public void ResetOpenlistCardsPosition()
		{
			if (OpenCardsList.Count > 0)
			{
				Vector3 tempPosition;
				tempPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0, 0);
				for (int index = 0; index < OpenCardsList.Count; index++)
				{
					if (OpenCardsList[index].CurentPosition != tempPosition)
					{
						OpenCardsList[index].TargetPosition = tempPosition;
						OpenCardsList[index].CurentPosition = OpenCardsList[index].TargetPosition;
					}
				}
				if (OpenCardsList.Count >= 3)
				{
					for (int i = 0; i < 3; i++)
					{
						OpenCardsList[(OpenCardsList.Count - 3) + i].TargetPosition =
							new Vector3(openCardPos.x + (opencardAreaIntervalX * i) - opencardAreaIntervalX, openCardPos.y);
					}
				}
				else if (OpenCardsList.Count == 2)
				{
					OpenCardsList[0].TargetPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0, 0);
					OpenCardsList[1].TargetPosition = openCardPos;
				}
			}
		}

		/// <summary>
		/// A background double click starts the game timer if needed, clears effects and the
		/// selection, and raises tagForCheckCollection.
		/// </summary>
		public void OnBgDoubleClick()
		{
			if (!Data.GameData.Instance.StartCalcTime)
			{
				Data.GameData.Instance.StartCalcTime = true;
			}
			CheckEffectSetFalse();
			CancelSelectCardList(true);
			this.tagForCheckCollection = true;
		}

		public void OnBgClick(Vector3 localPos)
		{
			this.CheckEffectSetFalse();
			if (this.SelectedCardsList.Count <= 0)
			{
				return;
			}

			// Converts the tap's x into a tableau column. Example: firstEndPos.x of -300, an
			// interval of 100 and x = -50 give 250 / 100 = 2.5, which the cast truncates to column
			// 2.
			int column = (int)((localPos.x + Mathf.Abs(this.firstEndPos.x)) / dealcardAreaIntervalX);
			// Only columns 0 to 6 exist, so taps beyond them do nothing.
			if (column > 6 || column < 0)
			{
				return;
			}
			int selectedColumn = this.SelectedCardsList[0].CardColumn;
			// Tapping the selected cards' own column is not a move.
			if (selectedColumn == column)
			{
				return;
			}

			// Position.UnKnow marks a release coming from a background tap rather than a drag.
			OnPlayerRelease((int)Position.UnKnow, column, false, false, true);
		}

		/// <summary>
		/// A stock click. It hides the more-games panel, starts the timer, and drops any selection
		/// before drawing. An empty stock ends it right there, before any step is recorded.
		/// </summary>
		public void ClickCardBackToOpen(PokerCard pcard)
		{
			if (MoreGamePanel.Instance != null)
			{
				MoreGamePanel.Instance.Hide();
			}
			if (!GameData.Instance.StartCalcTime)
			{
				GameData.Instance.StartCalcTime = true;
			}

			CheckEffectSetFalse();
			CancelSelectCardList(true);
			if (this.washedCardsList.Count <= 0)
			{
				return;
			}
			if (Data.GameData.Instance.cardMode == 1)
			{
				// One StepAction covers the whole draw. Its CardCount records how many cards
				// moved, and the step counter text follows the steps value.
				StepAction action = new StepAction();
				action.From = -2;
				action.To = -1;
				action.CardCount = 1;
				this.StepActions.Add(action);
				Data.GameData.Instance.steps++;
				this.stepCountsNumber.text = Data.GameData.Instance.steps.ToString();

				// Cards come off the end of washedCardsList, which is the stock's top. Each is
				// turned face up, reparented under the open pile's transform and moved between the
				// lists.
				PokerCard card = this.washedCardsList[this.washedCardsList.Count - 1];
				card.IsInGamePool = true;
				card.DragOrNot = false;
				card.CardColumn = -1;
				card.BackToOpen();
				card.mTransform.SetParent(OpenListStorageTransform);
				this.OpenCardsList.Add(card);
				this.washedCardsList.RemoveAt(this.washedCardsList.Count - 1);
				this.RefreshOpenListCollider();
				this.RefreshWashedCardListCollider();
			}
			else if (Data.GameData.Instance.cardMode == 3)
			{
				int washedCount = this.washedCardsList.Count;
				if (washedCount >= 3)
				{
					StepAction action = new StepAction();
					action.From = -2;
					action.To = -1;
					action.CardCount = 3;
					this.StepActions.Add(action);
					Data.GameData.Instance.steps++;
					stepCountsNumber.text = Data.GameData.Instance.steps.ToString();
					for (int i = 0; i < 3; i++)
					{
						PokerCard card = this.washedCardsList[this.washedCardsList.Count - 1];
						card.IsInGamePool = true;
						if (!card.CardBackBoxCollider2D.enabled)
						{
							card.CardBackBoxCollider2D.enabled = true;
						}
						// Depth uses the open count before the card is added, so each drawn card
						// sits 5 above the last. With 4 open cards the three draws get 25, 30 and
						// 35.
						card.CurrentDepth = (this.OpenCardsList.Count * 5) + 5;
						card.BackToOpen();
						card.mTransform.SetParent(OpenListStorageTransform);
						card.CardColumn = -1;
						card.DragOrNot = false;
						this.OpenCardsList.Add(card);
						this.washedCardsList.RemoveAt(this.washedCardsList.Count - 1);
					}
					this.RefreshOpenListCollider();
					this.RefreshWashedCardListCollider();
				}
				else if (washedCount == 2)
				{
					StepAction action = new StepAction();
					action.From = -2;
					action.To = -1;
					action.CardCount = 2;
					StepActions.Add(action);
					Data.GameData.Instance.steps++;
					stepCountsNumber.text = Data.GameData.Instance.steps.ToString();
					for (int i = 0; i < washedCount; i++)
					{
						PokerCard card = this.washedCardsList[this.washedCardsList.Count - 1];
						card.IsInGamePool = true;
						if (!card.CardBackBoxCollider2D.enabled)
						{
							card.CardBackBoxCollider2D.enabled = true;
						}
						card.CardColumn = -1;
						card.mTransform.SetParent(this.OpenListStorageTransform);
						card.BackToOpen();
						this.OpenCardsList.Add(card);
						this.washedCardsList.RemoveAt(this.washedCardsList.Count - 1);
					}
					this.RefreshOpenListCollider();
					this.RefreshWashedCardListCollider();
				}
				else if (washedCount == 1)
				{
					StepAction action = new StepAction();
					action.From = -2;
					action.To = -1;
					action.CardCount = 1;
					this.StepActions.Add(action);
					Data.GameData.Instance.steps++;
					this.stepCountsNumber.text = Data.GameData.Instance.steps.ToString();
					PokerCard card = this.washedCardsList[this.washedCardsList.Count - 1];
					card.IsInGamePool = true;
					if (!card.CardBackBoxCollider2D.enabled)
					{
						card.CardBackBoxCollider2D.enabled = true;
					}
					card.mTransform.SetParent(this.OpenListStorageTransform);
					card.BackToOpen();
					card.CardColumn = -1;
					this.OpenCardsList.Add(card);
					this.washedCardsList.RemoveAt(this.washedCardsList.Count - 1);
					this.RefreshOpenListCollider();
					this.RefreshWashedCardListCollider();
				}
			}
			Vector3 tempPos = this.openCardPos;

			// A single open card goes to the left slot.
			if (OpenCardsList.Count == 1)
			{
				tempPos = this.openCardPos - new Vector3(this.opencardAreaIntervalX, 0, 0);
				if (OpenCardsList[0].CurentPosition != tempPos)
				{
					OpenCardsList[0].MoveTo(tempPos, -1000, 0.15f, 0f, false, -1);
				}
			}
			else if (OpenCardsList.Count == 2)
			{
				// Two open cards go to the left slot and to openCardPos, and both are rendered.
				for (int i = 0; i < OpenCardsList.Count; i++)
				{
					tempPos = this.openCardPos + new Vector3((this.opencardAreaIntervalX * i) - this.opencardAreaIntervalX, 0, 0);
					if (OpenCardsList[i].mTransform.localPosition != tempPos)
					{
						OpenCardsList[i].MoveTo(tempPos, -1000, 0.2f, 0f, false, -1);
					}
				}
				OpenCardsList[0].RenderCard(true);
				OpenCardsList[1].RenderCard(true);
			}
			else if (OpenCardsList.Count >= 3)
			{
				tempPos = openCardPos - new Vector3(opencardAreaIntervalX, 0, 0);

				// Cards under the top three collapse onto the left slot. They are hidden after 0.2
				// s, once their 0.15 s move has finished.
				for (int i = 0; i < OpenCardsList.Count - 3; i++)
				{
					if (OpenCardsList[i].CurentPosition != tempPos)
					{
						OpenCardsList[i].MoveTo(tempPos, -1000, 0.15f, 0f, false, -1);
					}
					StartCoroutine(DelaySetCardRender(false, 0.2f, OpenCardsList[i]));
				}
				// The top three are fanned out across the three slots and rendered.
				for (int i = 0; i < 3; i++)
				{
					tempPos = openCardPos + new Vector3((opencardAreaIntervalX * i) - opencardAreaIntervalX, 0, 0);
					if (OpenCardsList[(OpenCardsList.Count - 3) + i].mTransform.localPosition != tempPos)
					{
						OpenCardsList[(OpenCardsList.Count - 3) + i].MoveTo(tempPos, -1000, 0.2f, 0f, false, -1);
					}
					OpenCardsList[(OpenCardsList.Count - 3) + i].RenderCard(true);
				}
			}
			GameRoot.Instance.PlayOneShot("flingcard1");

			// The flag is cleared first so that only the rescan by OperateHint(false) can set it.
			// If nothing is found with the stock empty the game is lost; otherwise auto-collect is
			// checked.
			if (this.washedCardsList.Count <= 0)
			{
				this.haveCanMoveCards = false;
				this.OperateHint(false);
				if (!this.haveCanMoveCards)
				{
					this.Lose();
				}
				else
				{
					this.CheckCanAutoCollect();
				}
			}

			// Enables the undo button and restores its text colour once any step has been
			// recorded.
			if ((this.StepActions.Count > 0) && (!this.btnPopStep.interactable))
			{
				this.btnPopStep.interactable = true;
				this.btnPopStepText.color = new Color(1, 1, 1);
			}
			// Shows the new top card of the stock, if any remain.
			if (this.washedCardsList.Count > 0)
			{
				this.washedCardsList[this.washedCardsList.Count - 1].RenderCard(true);
			}
		}

		/// <summary>
		/// Decides, without moving real cards, whether every card can reach the collection piles.
		/// It runs only when the stock is empty and no replay is shown. It copies each pile's top
		/// card into four simulated slots. Then it repeatedly feeds the open pile from its top and
		/// each tableau column from its bottom card onto them.
		/// </summary>
		private void CheckCanAutoCollect()
		{
			if (this.IsShowReplay)
			{
				return;
			}
			if (this.washedCardsList.Count > 0)
			{
				return;
			}
			if (this.PokerCardsForRestartForCheckAuto == null)
			{
				this.PokerCardsForRestartForCheckAuto = new List<PokerCardsForRestart>();
			}
			// Keeps exactly four simulated slots, one per collection pile, because the loops below
			// index them by pile.
			if (PokerCardsForRestartForCheckAuto.Count < 4)
			{
				int tempCount = 4 - PokerCardsForRestartForCheckAuto.Count;
				for (int i = 0; i < tempCount; i++)
				{
					this.PokerCardsForRestartForCheckAuto.Add(new PokerCardsForRestart());
				}
			}
			else
			{
				while (PokerCardsForRestartForCheckAuto.Count > 4)
				{
					PokerCardsForRestartForCheckAuto.RemoveAt(PokerCardsForRestartForCheckAuto.Count - 1);
				}
			}

			for (int i = 0; i < CollectionCardsTotalList.Count; i++)
			{
				if (CollectionCardsTotalList[i].Count > 0)
				{
					PokerCardsForRestartForCheckAuto[i].CardSuit =
						CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit;
					PokerCardsForRestartForCheckAuto[i].CardNumber =
						CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber;
				}
				else
				{
					// -1 marks an empty pile, and an empty slot accepts only an ace.
					PokerCardsForRestartForCheckAuto[i].CardNumber = -1;
				}
			}
			bool collectCards = true;

			// These indices walk down from the open pile's top and from each column's last card,
			// standing in for cards already collected.
			int opencardsIndex = this.OpenCardsList.Count - 1;
			int[] deckcardsIndex = new int[7];
			for (int i = 0; i < this.DealCardsTotalList.Count; i++)
			{
				deckcardsIndex[i] = this.DealCardsTotalList[i].Count - 1;
			}
			// Each pass tries at most one open card and one card per column. Passes repeat until
			// one collects nothing. Example: a slot at the 3 of spades and an open top of the 4 of
			// spades raise the slot to 4, and the next pass tests the open card below it.
			while (collectCards)
			{
				collectCards = false;
				if (this.OpenCardsList.Count > 0 && opencardsIndex >= 0 && this.OpenCardsList.Count > opencardsIndex)
				{
					for (int i = 0; i < PokerCardsForRestartForCheckAuto.Count; i++)
					{
						if ((PokerCardsForRestartForCheckAuto[i].CardNumber != -1))
						{
							if ((this.OpenCardsList[opencardsIndex].CardNumber ==
							     PokerCardsForRestartForCheckAuto[i].CardNumber + 1) &&
							    (this.OpenCardsList[opencardsIndex].CardSuit == PokerCardsForRestartForCheckAuto[i].CardSuit))
							{
								PokerCardsForRestartForCheckAuto[i].CardNumber = PokerCardsForRestartForCheckAuto[i].CardNumber + 1;
								collectCards = true;
								break;
							}
						}
						else
						{
							if (OpenCardsList[opencardsIndex].CardNumber == 1)
							{
								PokerCardsForRestartForCheckAuto[i].CardNumber = 1;
								PokerCardsForRestartForCheckAuto[i].CardSuit = OpenCardsList[opencardsIndex].CardSuit;
								collectCards = true;
								break;
							}
						}
					}
					if (collectCards)
					{
						opencardsIndex--;
					}
				}
				for (int k = 0; k < DealCardsTotalList.Count; k++)
				{
					if ((DealCardsTotalList[k].Count > 0) && deckcardsIndex[k] >= 0 && DealCardsTotalList[k].Count > deckcardsIndex[k])
					{
						bool isCollect = false;
						for (int c = 0; c < PokerCardsForRestartForCheckAuto.Count; c++)
						{
							if ((PokerCardsForRestartForCheckAuto[c].CardNumber != -1))
							{
								if ((DealCardsTotalList[k][deckcardsIndex[k]].CardNumber ==
								     PokerCardsForRestartForCheckAuto[c].CardNumber + 1) &&
								    (DealCardsTotalList[k][deckcardsIndex[k]].CardSuit == PokerCardsForRestartForCheckAuto[c].CardSuit))
								{
									PokerCardsForRestartForCheckAuto[c].CardNumber = PokerCardsForRestartForCheckAuto[c].CardNumber + 1;
									collectCards = true;
									isCollect = true;
									break;
								}
							}
							else
							{
								if (DealCardsTotalList[k][deckcardsIndex[k]].CardNumber == 1)
								{
									PokerCardsForRestartForCheckAuto[c].CardNumber = 1;
									PokerCardsForRestartForCheckAuto[c].CardSuit =
										DealCardsTotalList[k][deckcardsIndex[k]].CardSuit;
									collectCards = true;
									isCollect = true;
									break;
								}
							}
						}
						if (isCollect)
						{
							deckcardsIndex[k]--;
						}
					}
				}
			}
			// Completion requires all four slots to reach 13, that is, every rank of every suit
			// collected.
			bool isCollectComplete = true;

			for (int i = 0; i < this.PokerCardsForRestartForCheckAuto.Count; i++)
			{
				if (PokerCardsForRestartForCheckAuto[i].CardNumber != 13)
				{
					isCollectComplete = false;
					break;
				}
			}
			// The first time completion is possible the panel is shown and showAutoTip is set.
			// Later calls slide the auto-complete button in instead.
			if (isCollectComplete)
			{
				if (this.showAutoTip)
				{
					AutoCompleteAction(true);
				}
				else
				{
					AutoCompeltePanel.Instance.Show();
					showAutoTip = true;
				}
			}
			else
			{
				// When the simulation stops short, the panel is hidden and the button slides away.
				AutoCompeltePanel.Instance.Hide();
				AutoCompleteAction(false);
			}
		}

		/// <summary>
		/// Slides the auto-complete button with a DOTween tween. SetUpdate(true) makes the tween
		/// ignore Time.timeScale, so it still moves while the game is paused.
		/// </summary>
		public void AutoCompleteAction(bool complete)
		{
			if (complete)
			{
				// Starts only from the hidden side, at or below -100. A button already mid-way or
				// shown is not tweened again. Hiding below likewise needs the button at or above
				// 100.
				if (btnAutoComplete.transform.localPosition.y <= -100)
				{
					btnAutoComplete.transform.DOLocalMoveY(270, 0.5f).SetUpdate(true);
				}
			}
			else
			{
				if (btnAutoComplete.transform.localPosition.y >= 100)
				{
					btnAutoComplete.transform.DOLocalMoveY(-120, 0.5f).SetUpdate(true);
				}
			}
		}
	}
}
