/*
 * Records one move of a solitaire game as a From/To pair of location codes, a card count and two
 * flags, and applies it backwards or forwards against the shared NewGamePage and GameData state.
 * UndoStep and DoStep each pick one branch from the pair of location codes. Each branch moves
 * cards between the lists and adds them on the target side before removing them from the source.
 * It then lays out the open pile again and refreshes colliders. UndoStep also reverses the score
 * change for the move type, and that change depends on GameData scoreMode. A step is stored either
 * as XML elements through the serializer attributes or as the underscore-joined string from
 * ToString, which StringToStepAction reads back.
 */
using System;
using UnityEngine;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// One recorded move. Locations are coded as ints: 0..6 are table columns in
    /// DealCardsTotalList, 7..10 are finishing piles (index To-7 or From-7 in
    /// CollectionCardsTotalList), -1 is the open pile and -2 is the washed list. UndoStep reverses
    /// the move and DoStep replays it, both working on the shared NewGamePage state.
    /// </summary>
    [Serializable()]
    public class StepAction
    {
        /// <summary>
        /// When true, UndoStep and DoStep ignore From, To and CardCount: undo refills the open pile
        /// from the washed list and redo calls ResetWashedAction.
        /// </summary>
        [XmlElement]
        public bool IsResetWashedList = false;
        /// <summary>
        /// True when the card left on top of a table column source was face down before the move,
        /// so undo turns it back down and redo turns it face up.
        /// </summary>
        [XmlElement]
        public bool PreCardIsBack = false;
        /// <summary>
        /// Number of cards moved. A non-reset step with CardCount 0 does nothing in either
        /// direction.
        /// </summary>
        [XmlElement] 
        public int CardCount = 0;
        /// <summary>
        /// With To also defaulting to -2, a step built with defaults has From equal to To, so it is
        /// skipped in both directions unless IsResetWashedList is set.
        /// </summary>
        [XmlElement] 
        public int From = -2; // 默认值 = -2 
        [XmlElement] 
        public int To = -2; // 默认值 = -2 

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances, and
        /// StringToStepAction also starts from it.
        /// </summary>
        public StepAction()
        {

        }

        /// <summary>
        /// Undoes a washed-list reset. It rebuilds the open pile from the washed list, animates the
        /// top three into the spread, clears the washed list, and refreshes the deck rendering.
        /// </summary>
        public void PutAllOpenToWashed()
        {
            // Runs only when the open pile is empty and the washed list has cards. In any other
            // state the call does nothing, so a reset is undone only when the open pile is empty.
            if((NewGamePage.Instance.OpenCardsList.Count==0)&&(NewGamePage.Instance.washedCardsList.Count>0))
            {
                // Walks the washed list from its end, so the last washed card becomes the first
                // open card and the order is reversed.
                for(int i=NewGamePage.Instance.washedCardsList.Count-1;i>-1;i--)
                {
                    PokerCard tmpPokerCard=NewGamePage.Instance.washedCardsList[i];
                    tmpPokerCard.IsInGamePool=true;
                    tmpPokerCard.IsBack=false;
                    // Depth grows toward the front of the washed list. With 4 washed cards, i=3
                    // gives 5 and i=0 gives 20, so the card added last is drawn highest.
                    tmpPokerCard.CurrentDepth=(NewGamePage.Instance.washedCardsList.Count-1-i)*5+5;
                    tmpPokerCard.CardColumn=-1;
                    tmpPokerCard.SetParent(NewGamePage.Instance.OpenListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.OpenCardsList.Add(tmpPokerCard);
                }
                Vector3 targetPos=NewGamePage.Instance.openCardPos;
                // Count is at least 1 here because the washed list was non-empty. Cards below the
                // top three snap straight to the left slot without animating.
                if(NewGamePage.Instance.OpenCardsList.Count>=3)
                {
                    targetPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                    for(int i=0;i<NewGamePage.Instance.OpenCardsList.Count-3;i++)
                    {
                        if(NewGamePage.Instance.OpenCardsList[i].CurentPosition!=targetPos)
                        {
                            NewGamePage.Instance.OpenCardsList[i].TargetPosition=NewGamePage.Instance.OpenCardsList[i].CurentPosition=targetPos;
                        }
                    }
                }
                // Layout of the visible open cards. One card goes to the left slot, two cards take
                // the left and centre slots, and three or more put the top three at left, centre
                // and right.
                if(NewGamePage.Instance.OpenCardsList.Count==1)
                {
                    Vector3 endPos=new Vector3(NewGamePage.Instance.openCardPos.x-NewGamePage.Instance.opencardAreaIntervalX,NewGamePage.Instance.openCardPos.y);
                    NewGamePage.Instance.OpenCardsList[0].MoveTo(endPos,-1000,0.15f,0,false);
                }else if(NewGamePage.Instance.OpenCardsList.Count==2)
                {
                    Vector3 endPos=new Vector3(NewGamePage.Instance.openCardPos.x-NewGamePage.Instance.opencardAreaIntervalX,NewGamePage.Instance.openCardPos.y);
                    NewGamePage.Instance.OpenCardsList[0].MoveTo(endPos,-1000,0.15f,0,false);
                    endPos=new Vector3(NewGamePage.Instance.openCardPos.x,NewGamePage.Instance.openCardPos.y);
                    NewGamePage.Instance.OpenCardsList[1].MoveTo(endPos,-1000,0.15f,0,false);
                }else if(NewGamePage.Instance.OpenCardsList.Count>=3)
                {
                    for(int i=0;i<3;i++)
                    {
                        // For i = 0, 1, 2 the x offset is -interval, 0 and +interval around
                        // openCardPos, so the newest card sits rightmost.
                        targetPos=new Vector3(NewGamePage.Instance.openCardPos.x+NewGamePage.Instance.opencardAreaIntervalX*i-NewGamePage.Instance.opencardAreaIntervalX,NewGamePage.Instance.openCardPos.y);
                        NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-3+i].MoveTo(targetPos,-1000,0.15f,0,false);
                    }
                }

                // Colliders are refreshed after all cards join the open list, and only then is the
                // washed list cleared, since its cards have all been moved over.
                NewGamePage.Instance.RefreshOpenListCollider();
                NewGamePage.Instance.washedCardsList.Clear();

                NewGamePage.Instance.CheckDeckCardRender();
            }
        }

        /// <summary>
        /// Reverses this step. Cards go from the To location back to From, any face-down card is
        /// turned back over, and the score change tied to the move type is undone.
        /// </summary>
        public void UndoStep()
        {
            if(IsResetWashedList)
            {
                PutAllOpenToWashed();
            }else if(From!=To&&CardCount>0)
            {
                // targetPos and tmpDepthValue are shared by the branches. Branches that do not
                // assign them fall back to the zero vector and depth 5.
                Vector3 targetPos=Vector3.zero;
                int tmpDepthValue=5;
                // Tableau to tableau. The last CardCount cards of column To go back onto column
                // From in their existing order.
                if((From>-1&&From<7)&&(To>-1&&To<7))
                {
                    if(NewGamePage.Instance.DealCardsTotalList[From].Count>0)
                    {
                        // The cards return below From's current top card. The base depth is From's
                        // count times 5, so a column of 3 gives 15.
                        PokerCard lastBeginPokerCard=NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count-1];
                        tmpDepthValue=NewGamePage.Instance.DealCardsTotalList[From].Count*5;
                        // If the exposed card had been face down before the move, it is flipped
                        // back, 5 points are taken off unless scoreMode is 3, and the first
                        // returning card is spaced by the back-card interval.
                        if(PreCardIsBack)
                        {
                            lastBeginPokerCard.OpenToBack(0.1f,0f);
                            if(GameData.Instance.scoreMode!=3)
                            {
                                NewGamePage.Instance.ScoreChange(-5);
                            }
                            targetPos=new Vector3(lastBeginPokerCard.CurentPosition.x,lastBeginPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaBackIntervalY);
                        }else
                        {
                            targetPos=new Vector3(lastBeginPokerCard.CurentPosition.x,lastBeginPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaIntervalY);
                        }
                        // Reads each card at To's index Count-CardCount+i without removing it yet,
                        // so the indexes stay valid for the whole loop.
                        for(int i=0;i<CardCount;i++)
                        {
                            PokerCard tmpPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-CardCount+i];
                            // Worked example: base 15 and CardCount 2. The first card gets
                            // CurrentDepth 515 and MoveTo depth 20, and the second gets 520 and
                            // 25, each one interval lower.
                            tmpPokerCard.CurrentDepth=500+tmpDepthValue;
                            if(i>0)
                            {
                                targetPos-=new Vector3(0,NewGamePage.Instance.dealcardAreaIntervalY,0);
                            }
                            tmpDepthValue+=5;
                            tmpPokerCard.CardColumn=From;
                            tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                            tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                            NewGamePage.Instance.DealCardsTotalList[From].Add(tmpPokerCard);
                        }
                    }else if(NewGamePage.Instance.DealCardsTotalList[From].Count==0)
                    {
                        // Empty From column. Cards stack from the column's base position,
                        // dealCardsPosition plus From times the column spacing, one interval lower
                        // each, with depths 5, 10 and so on.
                        for(int i=0;i<CardCount;i++)
                        {
                            PokerCard tmpPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-CardCount+i];
                            targetPos=NewGamePage.Instance.dealCardsPosition+new Vector3(From*NewGamePage.Instance.dealcardAreaIntervalX,-NewGamePage.Instance.dealcardAreaIntervalY*i);
                            tmpDepthValue=5*(i+1);
                            tmpPokerCard.CurrentDepth=500+tmpDepthValue;
                            tmpPokerCard.CardColumn=From;
                            tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                            tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                            NewGamePage.Instance.DealCardsTotalList[From].Add(tmpPokerCard);
                        }
                    }

                    // Removal happens only after every card has been added to From, so the earlier
                    // index arithmetic on To was not thrown off.
                    for(int i=0;i<CardCount;i++)
                    {
                        NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count-1);
                    }
                }else if((From==-1)&&(To>-1&&To<7))
                {
                    // Open pile to tableau. The top card of column To is taken back and appended
                    // to the open list, and its default target is the left slot.
                    PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-1];
                    targetPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                    lastPokerCard.CardColumn=-1;
                    lastPokerCard.SetParent(NewGamePage.Instance.OpenListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.OpenCardsList.Add(lastPokerCard);
                    NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count-1);

                    NewGamePage.Instance.RefreshOpenListCollider();

                    // Undoes the 5 points for playing from the open pile to a column, except in
                    // scoreMode 3.
                    if(GameData.Instance.scoreMode!=3)
                    {
                        NewGamePage.Instance.ScoreChange(-5);
                    }

                    // Two open cards: the older one snaps to the left slot and the returned card
                    // animates to the centre.
                    if(NewGamePage.Instance.OpenCardsList.Count==2)
                    {
                        NewGamePage.Instance.OpenCardsList[0].TargetPosition=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                        targetPos=NewGamePage.Instance.openCardPos;
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }else if(NewGamePage.Instance.OpenCardsList.Count>=3)
                    {
                        Vector3 endPos=NewGamePage.Instance.openCardPos+new Vector3(-NewGamePage.Instance.opencardAreaIntervalX,0,0);

                        // Three or more open cards: every card below the top three snaps to the
                        // left slot.
                        for(int i=0;i<NewGamePage.Instance.OpenCardsList.Count-3;i++)
                        {
                            if(NewGamePage.Instance.OpenCardsList[i].CurentPosition!=endPos)
                            {
                                NewGamePage.Instance.OpenCardsList[i].TargetPosition=endPos;
                                NewGamePage.Instance.OpenCardsList[i].CurentPosition=NewGamePage.Instance.OpenCardsList[i].TargetPosition;
                            }
                        }

                        // The loop stops at i==2, so only the two cards beneath the returned one
                        // animate to the left and centre slots. The returned card is moved
                        // separately.
                        for(int i=0;i<3;i++)
                        {
                            if(i==2)
                            {
                                break;
                            }
                            NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-3+i].MoveTo(NewGamePage.Instance.openCardPos+new Vector3(NewGamePage.Instance.opencardAreaIntervalX*i-NewGamePage.Instance.opencardAreaIntervalX,0,0),-1000,0.15f,0,false);
                        }

                        // The returned card is now the top of the open list and goes to the right
                        // slot at depth 5.
                        targetPos=NewGamePage.Instance.openCardPos+new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0,0);
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }else
                    {
                        // The returned card is the only open card, so it goes to the left slot set
                        // above.
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }


                }else if((From==-1)&&(To>6&&To<11))
                {
                    // Open pile to finishing pile. The top card of pile To-7 returns to the open
                    // list, and that pile's collider is refreshed.
                    int tmpIndex=To-7;
                    PokerCard lastPokerCard=NewGamePage.Instance.CollectionCardsTotalList[tmpIndex][NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count-1];
                    lastPokerCard.CardColumn=-1;
                    targetPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                    lastPokerCard.SetParent(NewGamePage.Instance.OpenListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.OpenCardsList.Add(lastPokerCard);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count-1);

                    NewGamePage.Instance.RefreshOpenListCollider();
                    NewGamePage.Instance.RefreshCollectionListsCollider(To);

                    // Takes back 10 points, or 5 points in scoreMode 3.
                    if(GameData.Instance.scoreMode!=3)
                    {
                        NewGamePage.Instance.ScoreChange(-10);
                    }else
                    {
                        NewGamePage.Instance.ScoreChange(-5);
                    }

                    // Layout matches the tableau-to-open case above, except that the older card's
                    // CurentPosition is also snapped here when there are two open cards.
                    if(NewGamePage.Instance.OpenCardsList.Count==2)
                    {
                        NewGamePage.Instance.OpenCardsList[0].TargetPosition=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0,0);
                        NewGamePage.Instance.OpenCardsList[0].CurentPosition=NewGamePage.Instance.OpenCardsList[0].TargetPosition;
                        targetPos=NewGamePage.Instance.openCardPos;
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }else if(NewGamePage.Instance.OpenCardsList.Count>=3)
                    {

                        Vector3 endPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0,0);

                        for(int i=0;i<NewGamePage.Instance.OpenCardsList.Count-3;i++)
                        {
                            if(NewGamePage.Instance.OpenCardsList[i].CurentPosition!=endPos)
                            {
                                NewGamePage.Instance.OpenCardsList[i].TargetPosition=endPos;
                                NewGamePage.Instance.OpenCardsList[i].CurentPosition=NewGamePage.Instance.OpenCardsList[i].TargetPosition;
                            }
                        }
                        // As above, only the two cards under the returned card animate. The
                        // returned card goes to the right slot afterwards.
                        for(int i=0;i<3;i++)
                        {
                            if(i==2)
                            {
                                break;
                            }
                            NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-3+i].MoveTo(NewGamePage.Instance.openCardPos+new Vector3(NewGamePage.Instance.opencardAreaIntervalX*i-NewGamePage.Instance.opencardAreaIntervalX,0,0),-1000,0.15f,0,false);
                        }

                        targetPos=NewGamePage.Instance.openCardPos+new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }else
                    {
                        lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.2f,0,false);
                    }


                }else if((From>-1&&From<7)&&(To>6&&To<11))
                {
                    // Tableau to finishing pile. The top card of pile To-7 goes back onto column
                    // From.
                    int tmpToIndex=To-7;
                    PokerCard lastEndPokerCard=NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex][NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex].Count-1];
                    if(NewGamePage.Instance.DealCardsTotalList[From].Count>0)
                    {
                        PokerCard lastBeginPokerCard=NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count-1];
                        // Flips the exposed column card face down directly and disables its back
                        // collider, and takes 5 points off unless scoreMode is 3.
                        if(PreCardIsBack)
                        {
                            lastBeginPokerCard.IsBack=true;
                            lastBeginPokerCard.CardBackBoxCollider2D.enabled=false;
                            if(GameData.Instance.scoreMode!=3)
                            {
                                NewGamePage.Instance.ScoreChange(-5);
                            }
                            targetPos=new Vector3(lastBeginPokerCard.CurentPosition.x,lastBeginPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaBackIntervalY);
                        }else
                        {
                            targetPos=new Vector3(lastBeginPokerCard.CurentPosition.x,lastBeginPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaIntervalY);
                        }
                        // The returned card's MoveTo depth is 5 more than the current top card of
                        // column From, while its CurrentDepth starts at 500.
                        lastEndPokerCard.CurrentDepth=500;
                        tmpDepthValue=lastBeginPokerCard.CurrentDepth+5;
                        lastEndPokerCard.CardColumn=From;
                        lastEndPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                        lastEndPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);

                        NewGamePage.Instance.DealCardsTotalList[From].Add(lastEndPokerCard);
                        NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex].Count-1);

                        // Removing a card from a finishing pile costs 10 points, or 5 points in
                        // scoreMode 3. This is applied on top of any deduction for a flipped card.
                        if(GameData.Instance.scoreMode!=3)
                        {
                            NewGamePage.Instance.ScoreChange(-10);
                        }else
                        {
                            NewGamePage.Instance.ScoreChange(-5);
                        }

                        NewGamePage.Instance.RefreshCollectionListsCollider(To);
                    }else if(NewGamePage.Instance.DealCardsTotalList[From].Count==0)
                    {
                        // Empty column. The card goes to the column's base position at depth 5,
                        // and PreCardIsBack is not checked.
                        targetPos=NewGamePage.Instance.dealCardsPosition+new Vector3(NewGamePage.Instance.dealcardAreaIntervalX*From,0,0);
                        lastEndPokerCard.CurrentDepth=500;
                        tmpDepthValue=5;
                        lastEndPokerCard.CardColumn=From;
                        lastEndPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                        lastEndPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);

                        NewGamePage.Instance.DealCardsTotalList[From].Add(lastEndPokerCard);
                        NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[tmpToIndex].Count-1);

                        if(GameData.Instance.scoreMode!=3)
                        {
                            NewGamePage.Instance.ScoreChange(-10);
                        }else
                        {
                            NewGamePage.Instance.ScoreChange(-5);
                        }

                        NewGamePage.Instance.RefreshCollectionListsCollider(To);
                    }
                }else if((From>6&&From<11)&&(To>-1&&To<7))
                {
                    // Finishing pile to tableau. The top card of column To goes back to pile
                    // From-7 at the position EndPositionGet gives for that pile.
                    int tmpIndex=From-7;
                    PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-1];
                    targetPos=NewGamePage.Instance.EndPositionGet(tmpIndex);
                    lastPokerCard.CurrentDepth=500;
                    // Depth is pile count times 5 plus 5, so a pile of 2 gives 15. An empty pile
                    // keeps the default of 5.
                    if(NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count>0)
                    {
                        tmpDepthValue=NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count*5+5;
                    }
                    lastPokerCard.CardColumn=From;
                    lastPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    lastPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Add(lastPokerCard);
                    NewGamePage.Instance.DealCardsTotalList[To].RemoveAt(NewGamePage.Instance.DealCardsTotalList[To].Count-1);

                    // Reverses the loss from taking a card off a finishing pile: 10 points back,
                    // or 5 in scoreMode 3.
                    if(GameData.Instance.scoreMode==3)
                    {
                        NewGamePage.Instance.ScoreChange(5);
                    }else
                    {
                        NewGamePage.Instance.ScoreChange(10);
                    }

                    NewGamePage.Instance.RefreshCollectionListsCollider(From);
                }else if((From>6&&From<11)&&(To>6&&To<11))
                {
                    // Finishing pile to finishing pile. The top card of To-7 returns to From-7 at
                    // depth 5, with no score change, and only From's collider is refreshed.
                    int tmpIndex=From-7;
                    PokerCard lastTargetPokerCard=NewGamePage.Instance.CollectionCardsTotalList[To-7][NewGamePage.Instance.CollectionCardsTotalList[To-7].Count-1];
                    targetPos=NewGamePage.Instance.EndPositionGet(tmpIndex);
                    lastTargetPokerCard.CardColumn=From;
                    lastTargetPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    lastTargetPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Add(lastTargetPokerCard);
                    NewGamePage.Instance.CollectionCardsTotalList[To-7].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[To-7].Count-1);
                    NewGamePage.Instance.RefreshCollectionListsCollider(From);
                }else if((From==-2)&&(To==-1))
                {
                    // Washed list to open pile. Up to CardCount cards come off the top of the open
                    // pile. The inner check stops removal early if the open pile runs out.
                    for(int i=0;i<CardCount;i++)
                    {
                        if(NewGamePage.Instance.OpenCardsList.Count>0)
                        {
                            PokerCard tmpPokerCard=NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-1];
                            // Each card leaves play, is turned face down while moving to
                            // initCardPos at depth 5, and is tagged with column -2.
                            tmpPokerCard.IsInGamePool=false;
                            targetPos=NewGamePage.Instance.initCardPos;
                            tmpPokerCard.CurrentDepth=500+i*5;
                            tmpPokerCard.CardColumn=From;
                            tmpPokerCard.OpenToBack(targetPos,tmpDepthValue,0.1f,0,null,true);
                            // Appending puts the last open card first, so the washed list gets the
                            // cards in the reverse of their open order.
                            NewGamePage.Instance.washedCardsList.Add(tmpPokerCard);
                            NewGamePage.Instance.OpenCardsList.RemoveAt(NewGamePage.Instance.OpenCardsList.Count-1);
                        }
                    }
                    NewGamePage.Instance.RefreshOpenListCollider();
                    NewGamePage.Instance.RefreshWashedCardListCollider();
                    // The remaining open cards are laid out again: one goes to the left slot, two
                    // go to the left and centre slots, and three or more put the top three across
                    // all three slots.
                    if(NewGamePage.Instance.OpenCardsList.Count==1)
                    {
                        targetPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                        PokerCard lastPokerCard=NewGamePage.Instance.OpenCardsList[0];
                        NewGamePage.Instance.OpenCardsList[0].TargetPosition=lastPokerCard.CurentPosition=targetPos;
                    }else if(NewGamePage.Instance.OpenCardsList.Count==2)
                    {
                        targetPos=NewGamePage.Instance.openCardPos-new Vector3(NewGamePage.Instance.opencardAreaIntervalX,0);
                        PokerCard lastPokerCard=NewGamePage.Instance.OpenCardsList[0];
                        NewGamePage.Instance.OpenCardsList[0].TargetPosition=lastPokerCard.CurentPosition=targetPos;
                        targetPos=NewGamePage.Instance.openCardPos;
                        NewGamePage.Instance.OpenCardsList[1].MoveTo(targetPos,-1000,0.15f,0,false);
                    }else if(NewGamePage.Instance.OpenCardsList.Count>=3)
                    {
                        for(int i=0;i<3;i++)
                        {
                            NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-3+i].MoveTo(NewGamePage.Instance.openCardPos+new Vector3(NewGamePage.Instance.opencardAreaIntervalX*i-NewGamePage.Instance.opencardAreaIntervalX,0,0),-1000,0.15f,0,false);
                        }
                    }
                    // After the deck rendering is refreshed, the card at index 0 of the washed
                    // list is rendered.
                    NewGamePage.Instance.CheckDeckCardRender();
                    if(NewGamePage.Instance.washedCardsList.Count>0)
                    {
                        NewGamePage.Instance.washedCardsList[0].RenderCard(true);
                    }
                }
            }
        }

        /// <summary>
        /// Replays this step forward, using the same location codes as UndoStep. Each branch moves
        /// cards with the same list operations in the other direction. DoStep changes no score
        /// itself, except through whatever ResetWashedAction or ClickCardBackToOpen do.
        /// </summary>
        public void DoStep()
        {
            if(IsResetWashedList)
            {
                NewGamePage.Instance.ResetWashedAction();
            }else if(From!=To&&CardCount>0)
            {
                // Same shared defaults as UndoStep: targetPos at zero and a base depth of 5.
                Vector3 targetPos=Vector3.zero;
                int tmpDepthValue=5;
                // Tableau to tableau. The last CardCount cards of From are moved onto To in order,
                // with the same add-then-remove sequence as undo.
                if((From>-1&&From<7)&&(To>-1&&To<7))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");

                    // An empty To column starts at its base position, and its depth starts at 5,
                    // so the first card gets depth 10 after the increment.
                    if(NewGamePage.Instance.DealCardsTotalList[To].Count==0)
                    {
                        targetPos=NewGamePage.Instance.dealCardsPosition+new Vector3(To*NewGamePage.Instance.dealcardAreaIntervalX,0);
                    }else
                    {
                        PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-1];
                        targetPos=new Vector3(lastPokerCard.CurentPosition.x,lastPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaIntervalY);
                        // Worked example: To holds 4 cards, so the base is 20 and the moved cards
                        // get depths 25, 30 and so on, each one interval lower.
                        tmpDepthValue=NewGamePage.Instance.DealCardsTotalList[To].Count*5;
                    }

                    for(int i=0;i<CardCount;i++)
                    {
                        // Indexes into From are stable here because nothing is removed from From
                        // until the loop below.
                        PokerCard tmpPokerCard=NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count-CardCount+i];
                        if(i!=0)
                        {
                            targetPos+=new Vector3(0,-NewGamePage.Instance.dealcardAreaIntervalY,0);
                        }
                        tmpDepthValue+=5;
                        tmpPokerCard.CardColumn=To;
                        tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                        tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                        NewGamePage.Instance.DealCardsTotalList[To].Add(tmpPokerCard);
                    }

                    // Removes the moved cards from the end of From only after all of them were
                    // appended to To.
                    for(int i=0;i<CardCount;i++)
                    {
                        NewGamePage.Instance.DealCardsTotalList[From].RemoveAt(NewGamePage.Instance.DealCardsTotalList[From].Count-1);
                    }
                }else if((From==-1)&&(To>-1&&To<7))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");

                    // Open pile to tableau. A non-empty column places the card one interval below
                    // its top card at depth count times 5 plus 5, and an empty column uses its
                    // base position at depth 5.
                    if(NewGamePage.Instance.DealCardsTotalList[To].Count==0)
                    {
                        targetPos=NewGamePage.Instance.dealCardsPosition+new Vector3(To*NewGamePage.Instance.dealcardAreaIntervalX,0);
                    }else
                    {
                        PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-1];
                        targetPos=new Vector3(lastPokerCard.CurentPosition.x,lastPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaIntervalY);
                        tmpDepthValue=NewGamePage.Instance.DealCardsTotalList[To].Count*5+5;
                    }
                    // Only the top open card moves. The open pile is not laid out again or
                    // refreshed in this branch.
                    PokerCard tmpPokerCard=NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-1];
                    tmpPokerCard.CardColumn=To;
                    tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.DealCardsTotalList[To].Add(tmpPokerCard);
                    NewGamePage.Instance.OpenCardsList.RemoveAt(NewGamePage.Instance.OpenCardsList.Count-1);
                }else if((From==-1)&&(To>6&&To<11))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");
                    // Open pile to finishing pile. Depth is pile count times 5 plus 5, or 5 if the
                    // pile is empty, at the position EndPositionGet gives for To-7.
                    int tmpIndex=To-7;
                    targetPos=NewGamePage.Instance.EndPositionGet(tmpIndex);
                    PokerCard tmpPokerCard=NewGamePage.Instance.OpenCardsList[NewGamePage.Instance.OpenCardsList.Count-1];
                    tmpPokerCard.CurrentDepth=500;
                    if(NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count>0)
                    {
                        tmpDepthValue=NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count*5+5;
                    }
                    tmpPokerCard.CardColumn=To;
                    tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Add(tmpPokerCard);
                    NewGamePage.Instance.OpenCardsList.RemoveAt(NewGamePage.Instance.OpenCardsList.Count-1);
                    NewGamePage.Instance.RefreshCollectionListsCollider(To);
                }else if((From>-1&&From<7)&&(To>6&&To<11))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");
                    int tmpIndex=To-7;
                    targetPos=NewGamePage.Instance.EndPositionGet(tmpIndex);
                    // Tableau to finishing pile. Moves only the top card of column From, whatever
                    // CardCount holds.
                    PokerCard tmpPokerCard=NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count-1];
                    tmpPokerCard.CurrentDepth=500;
                    if(NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count>0)
                    {
                        tmpDepthValue=NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count*5+5;
                    }
                    tmpPokerCard.CardColumn=To;
                    tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Add(tmpPokerCard);
                    NewGamePage.Instance.DealCardsTotalList[From].RemoveAt(NewGamePage.Instance.DealCardsTotalList[From].Count-1);
                    NewGamePage.Instance.RefreshCollectionListsCollider(To);
                }else if((From>6&&From<11)&&(To>6&&To<11))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");
                    int tmpIndex=To-7;
                    targetPos=NewGamePage.Instance.EndPositionGet(tmpIndex);
                    // Finishing pile to finishing pile. The top card of From-7 goes to To-7, and
                    // the colliders of both piles are refreshed.
                    PokerCard tmpPokerCard=NewGamePage.Instance.CollectionCardsTotalList[From-7][NewGamePage.Instance.CollectionCardsTotalList[From-7].Count-1];
                    tmpPokerCard.CurrentDepth=500;
                    if(NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count>0)
                    {
                        tmpDepthValue=NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Count*5+5;
                    }
                    tmpPokerCard.CardColumn=To;
                    tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.CollectionCardsTotalList[tmpIndex].Add(tmpPokerCard);
                    NewGamePage.Instance.CollectionCardsTotalList[From-7].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[From-7].Count-1);
                    NewGamePage.Instance.RefreshCollectionListsCollider(To);
                    NewGamePage.Instance.RefreshCollectionListsCollider(From);
                }else if((From>6&&From<11)&&(To>-1&&To<7))
                {
                    GameRoot.Instance.PlayOneShot("flingcard1");
                    // Finishing pile to tableau. The same placement rule as open-to-tableau: below
                    // the top card, or the column base when the column is empty.
                    if(NewGamePage.Instance.DealCardsTotalList[To].Count==0)
                    {
                        targetPos=NewGamePage.Instance.dealCardsPosition+new Vector3(To*NewGamePage.Instance.dealcardAreaIntervalX,0);
                    }else
                    {
                        PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[To][NewGamePage.Instance.DealCardsTotalList[To].Count-1];
                        targetPos=new Vector3(lastPokerCard.CurentPosition.x,lastPokerCard.CurentPosition.y-NewGamePage.Instance.dealcardAreaIntervalY);
                        tmpDepthValue=NewGamePage.Instance.DealCardsTotalList[To].Count*5+5;
                    }
                    PokerCard tmpPokerCard=NewGamePage.Instance.CollectionCardsTotalList[From-7][NewGamePage.Instance.CollectionCardsTotalList[From-7].Count-1];
                    tmpPokerCard.CurrentDepth=500;
                    tmpPokerCard.CardColumn=To;
                    tmpPokerCard.MoveTo(targetPos,tmpDepthValue,0.15f,0,true);
                    tmpPokerCard.SetParent(NewGamePage.Instance.SelectListStorageTransform,SiblingSite.NotSite);
                    NewGamePage.Instance.DealCardsTotalList[To].Add(tmpPokerCard);
                    NewGamePage.Instance.CollectionCardsTotalList[From-7].RemoveAt(NewGamePage.Instance.CollectionCardsTotalList[From-7].Count-1);
                    NewGamePage.Instance.RefreshCollectionListsCollider(From);
                }else if((From==-2)&&(To==-1))
                {
                    // Drawing from the washed list is handed to ClickCardBackToOpen with the last
                    // washed card, so CardCount is not used in this branch.
                    NewGamePage.Instance.ClickCardBackToOpen(NewGamePage.Instance.washedCardsList[NewGamePage.Instance.washedCardsList.Count-1]);
                }

                // Runs after any branch. The card now on top of column From was face down before
                // the original move, so it is turned face up again.
                if(PreCardIsBack)
                {
                    PokerCard lastPokerCard=NewGamePage.Instance.DealCardsTotalList[From][NewGamePage.Instance.DealCardsTotalList[From].Count-1];
                    lastPokerCard.BackToOpen();
                }
            }
        }

        /// <summary>
        /// Encodes the step as From_To_CardCount_PreCardIsBack_IsResetWashedList. For example, a
        /// 3-card move from column 2 to column 5 gives "2_5_3_False_False".
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("{0}_{1}_{2}_{3}_{4}",From, To,CardCount,PreCardIsBack,IsResetWashedList);
        }

        /// <summary>
        /// Reverses ToString. For example, "-2_-1_3_False_False" gives From -2, To -1 and CardCount
        /// 3, since the minus signs are not split on.
        /// </summary>
        public static StepAction StringToStepAction(string stepString)
        {
            StepAction tmp=new StepAction();
            // The string must have at least five underscore-separated parts. Fewer parts throw an
            // index exception, and a non-numeric or non-boolean part makes the matching Parse
            // throw a FormatException.
            string[] tmpArray=stepString.Split('_');
            tmp.From=int.Parse(tmpArray[0]);
            tmp.To=int.Parse(tmpArray[1]);
            tmp.CardCount=int.Parse(tmpArray[2]);
            // bool.Parse ignores case, so the "True" and "False" that ToString writes read back
            // correctly.
            tmp.PreCardIsBack=bool.Parse(tmpArray[3]);
            tmp.IsResetWashedList=bool.Parse(tmpArray[4]);
            return tmp;
        }

    }
}
