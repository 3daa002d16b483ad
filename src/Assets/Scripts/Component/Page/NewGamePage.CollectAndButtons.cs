/*
 * Handles moving cards onto the four collection piles, the win and lose flow, and the page's
 * button handlers for a card game, with piles addressed by column number: -2 is washedCardsList,
 * -1 is OpenCardsList, 0 to 6 index DealCardsTotalList and 7 to 10 index CollectionCardsTotalList
 * at column minus 7. A double-click or auto-complete reaches CheckCollectCard, which moves one
 * card to a collection pile, records a StepAction for undo, updates steps and score, plays sound
 * and effect, then refreshes colliders. CheckIsWin runs after collecting and starts the win
 * animations and the delayed Wait coroutine that records the win and queues panels. Undo pops
 * StepActions in reverse. Hint and the GetCheckedCards helpers mark candidate cards through the
 * shared checkedCardsList and HintObjList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Object = System.Object;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        #region 更新收集区的collider
        /// <summary>
        /// 更新收集区顶部牌的collider
        /// </summary>
        /// <param name="column"></param>
        public void RefreshCollectionListsCollider(int column)
        {
            // Only columns 7 to 10 address collection piles; other columns and empty piles are
            // ignored. Afterwards only the top card of the pile has its collider enabled, so only
            // that card can be picked from the pile.
            if (column < 7 || column > 10)
                return;
            if (CollectionCardsTotalList[column - 7].Count <= 0)
                return;
            // A single card is the top card, so it only needs enabling.
            if (CollectionCardsTotalList[column - 7].Count == 1)
            {
                if (!CollectionCardsTotalList[column - 7][0].CardBgBoxCollider2D.enabled)
                    CollectionCardsTotalList[column - 7][0].CardBgBoxCollider2D.enabled = true;
                return;
            }
            for (int i = 0; i < CollectionCardsTotalList[column - 7].Count - 1; i++)
                CollectionCardsTotalList[column - 7][i].CardBgBoxCollider2D.enabled = false;

            if (!CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1].CardBgBoxCollider2D.enabled)
                CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1].CardBgBoxCollider2D.enabled = true;
        }
        #endregion
        #region 判断是否同列
        public bool BelongToTheSameListPattern(PokerCard cardOne, PokerCard cardTwo)
        {
            // Returns true when the two cards differ in colour exactly when their numbers differ
            // in parity. For example, 4 and 5 of different colours give true, 4 and 6 of different
            // colours give false, and 4 and 6 of the same colour give true.
            int cardOneParity = cardOne.CardNumber%2;
            int cardTwoParity = cardTwo.CardNumber%2;
            if (cardOneParity == cardTwoParity)
            {
                if (cardOne.CardColor.Equals(cardTwo.CardColor))
                    return true;
                return false;
            }
            if (cardOne.CardColor.Equals(cardTwo.CardColor))
                return false;
            return true;
        }
        #endregion

        #region 双击牌
        private void OnPlayerDoubleClick(PokerCard thispokercard)
        {
            Debug.Log("Double Click:" + thispokercard.CardNumber);

            // Effects and selection are cleared before collecting, and the win check comes after
            // it, because the collected card may complete the fourth pile.
            CheckEffectSetFalse();
            CancelSelectCardList(true);

            //收牌
            CheckCollectCard(SelectedCardColumn);
            CheckIsWin();
        }

      
        #endregion

        #region 双击检查自动收牌
        /// <summary>
        /// 双击检查自动收牌
        /// </summary>
        /// <param name="column"></param>
        public void CheckCollectCard(int column)
        {
            // Only the top card of a column 0 to 6 or of the open list is considered; any other
            // column or an empty pile leaves the card null and nothing happens.
            PokerCard checkPokerCard=null;
            if (column > -1 && column < 7)
            {
                if (DealCardsTotalList[column].Count > 0)
                    checkPokerCard = DealCardsTotalList[column][DealCardsTotalList[column].Count - 1];
            }
            else if (column == -1)
            {
                if (OpenCardsList.Count > 0)
                    checkPokerCard = OpenCardsList[OpenCardsList.Count - 1];
            }
            if (checkPokerCard == null)
                return;

            int collectColumn = -1;
            // collectDuration is passed as the second argument of MoveTo and grows with the target
            // pile's size. An ace keeps 5, while a card going onto a pile of 3 cards gets 3*5+5 =
            // 20.
            int collectDuration = 5;

            // A face-up ace goes to the first empty collection pile. Any other face-up card needs
            // a pile whose top has the same suit and a number one lower. Face-down cards are never
            // collected.
            if (checkPokerCard.CardNumber == 1 && !checkPokerCard.IsBack)
            {
                for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                {
                    if (CollectionCardsTotalList[i].Count <= 0)
                    {
                        collectColumn = i;
                        break;
                    }
                }
            }
            else if (!checkPokerCard.IsBack)
            {
                for (int i = 0; i < CollectionCardsTotalList.Count; i++)
                {
                    if (CollectionCardsTotalList[i].Count > 0)
                    {
                        PokerCard lastCollectPokerCard = CollectionCardsTotalList[i][Instance.CollectionCardsTotalList[i].Count - 1];
                        if (lastCollectPokerCard.CardSuit == checkPokerCard.CardSuit && lastCollectPokerCard.CardNumber + 1 == checkPokerCard.CardNumber)
                        {
                            collectColumn = i;
                            collectDuration = CollectionCardsTotalList[i].Count * 5 + 5;
                            break;
                        }
                    }
                }
            }
            if (collectColumn > -1)
            {
                // A high CurrentDepth is set before the move.
                checkPokerCard.CurrentDepth = 500;

                Vector3 endPos = EndPositionGet(collectColumn);
                // Shorter hops get a faster move. Open list (-1) to pile 2 is a distance of 3 and
                // takes 0.15; column 6 to pile 0 is 6 and takes 0.20.
                float duration = Mathf.Abs(collectColumn - column) <= 3 ? 0.15f : 0.20f;
                checkPokerCard.CardColumn = collectColumn + 7;
                checkPokerCard.MoveTo(endPos, collectDuration, duration, 0, true);
                checkPokerCard.mTransform.SetParent(SelectListStorageTransform);
                // The card is added to the collection list before it is removed from its source.
                CollectionCardsTotalList[collectColumn].Add(checkPokerCard);
                if (column == -1)
                    OpenCardsList.RemoveAt(OpenCardsList.Count - 1);
                else
                    DealCardsTotalList[column].RemoveAt(DealCardsTotalList[column].Count - 1);

                // The step records source, target column (7 to 10) and one card. PreCardIsBack
                // notes whether the card now exposed in the source column is face down, for use by
                // undo.
                StepAction stepAction = new StepAction();
                stepAction.From = column;
                stepAction.To = collectColumn + 7;
                stepAction.CardCount = 1;
                if (column != -1)
                {
                    if (DealCardsTotalList[column].Count > 0 && DealCardsTotalList[column][DealCardsTotalList[column].Count - 1].IsBack)
                        stepAction.PreCardIsBack = true;
                }
                StepActions.Add(stepAction);

                GameData.Instance.steps += 1;
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                
                // Score mode 3 awards 5 per collected card and other modes 10. ScoreChange still
                // ignores modes 1 and below.
                if (Data.GameData.Instance.scoreMode == 3)
                {
                    ScoreChange(5);
                }
                else
                {
                    ScoreChange(10);
                }

                
                PlayCollectionEffect(collectColumn, true);
                PlayCollectSound();
              

                // Collider refresh takes the 7 to 10 column form, so the index is shifted back by
                // 7.
                RefreshCollectionListsCollider(collectColumn + 7);

                if (column == -1)
                    RefreshOpenListCollider();
                else
                    CheckLastCard();
            }

            //控制撤销箭头状态
            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = new Color(1, 1, 1);
            }
        }
        #endregion

        #region 收牌动画
        private void PlayCollectSound()
        {
            // The sound index counts a streak of collections. CheckActionCollect looks at the step
            // before the one just added. A collect after a non-collect resets to 1 and plays
            // score2, consecutive collects play score3, score4 and so on, capped at score7. During
            // auto-complete the index still advances but nothing plays.
            if (CheckActionCollect() == false)
            {
                scoresoundIndex = 1;
            }
            scoresoundIndex += 1;
            if (scoresoundIndex > 7)
                scoresoundIndex = 7;

            if(!IsAutoCompleting)
                GameRoot.Instance.PlayOneShot("score" + scoresoundIndex);
        }

        public void PlayCollectionEffect(int index,bool delay)
        {
            if (delay)
            {
                // The delayed form waits 0.15 seconds, matching the shorter card move, before the
                // pile's effect plays.
                StartCoroutine(DelayPlayCollectEff(index,0.15f));
            }
            else
            {
                CollectEffs[index].Play();
            }
        }

        public IEnumerator DelayPlayCollectEff(int index,float time)
        {
            yield return new WaitForSeconds(time);
            CollectEffs[index].Play();
        }

        public bool CheckActionCollect()
        {
            // The step at Count - 2 is the one before the latest, since callers add the new step
            // first. With fewer than two steps the streak counts as continuing.
            if (StepActions.Count >= 2)
            {
                int preTo = StepActions[StepActions.Count - 2].To;
                if (preTo == 7 || preTo == 8 || preTo == 9 || preTo == 10)
                    return true;
                else
                    return false;
            }
            return true;
        }

        public void EndContinueCollect()
        {
            // Resetting to 0 makes the next collection in a streak play score1.
            scoresoundIndex = 0;
        }

        #endregion

        #region 是否游戏胜利
        public bool CheckIsWin()
        {
            // Win means all four collection lists hold 13 cards each.
            if (CollectionCardsList_1.Count==13 && CollectionCardsList_2.Count == 13 && CollectionCardsList_3.Count == 13 && CollectionCardsList_4.Count == 13)
            {
                IsAutoCompleting = false;
                GameRoot.Instance.StopCurAudio();

                // GameOver is set, auto-complete is turned off and maskForWin is enabled before
                // the animations start.
                GameOver = true;
                AutoCompleteAction(false);
                maskForWin.enabled = true;

                GameData.Instance.state = GameState.Win;

                if (!WinText.gameObject.activeSelf)
                    WinText.gameObject.SetActive(true);

                // With startwintext at 5, StartWinTextAnimation toggles WinText six times at 0.2
                // second steps (counter 5 down to 0), then hides it on the seventh call.
                startwintext = 5;
                StartCoroutine(StartWinTextAnimation());
                if (CommonSetting.Instance.WinAnimation)
                {
                    // Auto-rotation is turned off while the win animation plays; WinGame turns it
                    // back on. Without the animation, Wait runs the win bookkeeping directly after
                    // 1.5 seconds.
                    DeviceChange.ScreenAutoRotateSetting(false, false);
                    GameRoot.Instance.PlayOneShot("win");
                    StartCoroutine(StartWinGameAnimation());
                }
                else
                {
                    StartCoroutine(Wait(1.5f));
                }

                return true;
            }
            return false;
        }

        IEnumerator StartWinTextAnimation()
        {
            yield return new WaitForSeconds(0.2f);
            // Each call starts a fresh coroutine for the next step rather than looping.
            if(startwintext>=0)
            {
                startwintext--;
                WinText.gameObject.SetActive(!WinText.gameObject.activeSelf);
                StartCoroutine(StartWinTextAnimation());
            }
            else
            {
                WinText.gameObject.SetActive(false);
            }
            
        }

        IEnumerator StartWinGameAnimation()
        {
            yield return new WaitForSeconds(1f);
            // The int overload of Random.Range excludes the upper bound, so index is 0 to 4 and
            // picks one of five animation components added to UIParent.
            int index = UnityEngine.Random.Range(0, 5);
            GameOverAnimation scriptAnimation;
            switch (index)
            {
                case 0: scriptAnimation = UIParent.gameObject.AddComponent<SquareAnimation>(); break;
                case 1: scriptAnimation = UIParent.gameObject.AddComponent<OlympicAnimation>(); break;
                case 2: scriptAnimation = UIParent.gameObject.AddComponent<CardsRotateAnimation>(); break;
                case 3: scriptAnimation = UIParent.gameObject.AddComponent<FourCircleAnimation>(); break;
                case 4: scriptAnimation = UIParent.gameObject.AddComponent<CardsFallAnimation>(); break;
                default: scriptAnimation = UIParent.gameObject.AddComponent<CardsRotateAnimation>(); break;
            }
            scriptAnimation.StartEffect();
        }

        /// <summary>
        /// WinGame sets the level-clear state, re-enables rotation and runs Wait after 0.3 seconds.
        /// </summary>
        public void WinGame()
        {
            GameData.Instance.state = GameState.LevelClear;
            maskForWin.enabled = false;
            DeviceChange.ScreenAutoRotateSetting(true, false);
            StartCoroutine(Wait(0.3f));
        }

        private IEnumerator Wait(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            maskForWin.enabled = false;
            GameData.Instance.state = GameState.LevelClear;

            // The win is counted per draw mode: StartGameDrawStatue 1 and 3 each have their own
            // counter, and other values count nothing.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                PlayerData.Instance.OneCardWonCounts++;
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                PlayerData.Instance.ThreeCardsWonCounts++;
            }

            if (GameData.Instance.DailyChallenge)
            {
                // The daily entry is keyed by the date's Ticks. A missing key or a value of 0
                // counts as not yet won, which shows the daily panel in its win form instead of
                // the normal win flow.
                bool isnotwin = !PlayerData.Instance.DayDailyInfoDic.ContainsKey(GameData.Instance.DailyDateTime.Date.Ticks) ||
                                PlayerData.Instance.DayDailyInfoDic[GameData.Instance.DailyDateTime.Date.Ticks] == 0;
                if (isnotwin)
                {
                    if (DailyChallengePanel.Instance == null)
                    {
                        Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                    }
                    DailyChallengePanel.Instance.ShowWithWinPanel(GameData.Instance.DailyDateTime);
                }
                else
                {
                    WorldmapManager.Instance.UpdateTaskProcess(TaskType.GameWinCount);

                    //评分提示逻辑 Daily
                    if (!CommonSetting.Instance.IsRated && !GameData.Instance.RateShowToday && 
                        PlayerData.Instance.GetWinCount() % 3 == 0)
                    {
                        GameData.Instance.RateShowToday = true;
                        PopupManager.Instance.AddPopupAction(PopupPanel.RateUsPanel);
                    }


                    PopupManager.Instance.AddPopupAction(PopupPanel.DailyChallengeWinPanel);
                    
                    GameEventManager.OnGameSuccess.Invoke(GetWinEvent());
                }
            }
            else
            {
                WorldmapManager.Instance.UpdateTaskProcess(TaskType.GameWinCount);

                // The win panel is queued only when none exists, but the success event fires
                // either way.
                if (WinPanel.Instance == null)
                {
                    //评分提示逻辑 Normal
                    if (!CommonSetting.Instance.IsRated && !GameData.Instance.RateShowToday && 
                        PlayerData.Instance.GetWinCount() % 3 == 0)
                    {
                        GameData.Instance.RateShowToday = true;
                        PopupManager.Instance.AddPopupAction(PopupPanel.RateUsPanel);
                    }


                    PopupManager.Instance.AddPopupAction(PopupPanel.WinPanel);
                }
                GameEventManager.OnGameSuccess.Invoke(GetWinEvent());
            }
        }

        public WinEventData GetWinEvent()
        {
            int gameMode = 1;
            DateTime date = DateTime.MinValue;
            // Game mode is 1 by default, 2 for a winning deal and 3 for the daily challenge; daily
            // takes precedence and alone carries a date, otherwise DateTime.MinValue.
            if (Data.GameData.Instance.DailyChallenge)
            {
                gameMode = 3;
                date = Data.GameData.Instance.DailyDateTime;
            }
            else if (Data.GameData.Instance.WinningDeal)
            {
                gameMode = 2;
            }

            return new WinEventData()
            {
                ScoreMode = Data.GameData.Instance.scoreMode,
                DrawMode = Data.GameData.Instance.StartGameDrawStatue,
                GameMode = gameMode,
                ChallengeDateTime = date
            };          
        }

        #endregion

        #region 玩家分数发生变化
        public void ScoreChange(int _score)
        {
            // Zero changes and score modes 1 or below leave the score untouched. The running score
            // is mirrored into the label and GameData.
            if (_score == 0)
                return;
            if (Data.GameData.Instance.scoreMode <= 1)
                return;
            score += _score;
            scoreValueNumber.text = score.ToString();
            GameData.Instance.score = score;
        }
        #endregion

        
        #region 返回不同收集区的移动的位置
        public Vector3 EndPositionGet(int collectIndex)
        {
            // Indices 0 to 3 map to the four pile positions; any other index yields Vector3.zero.
            Vector3 endPos = Vector3.zero;
            switch (collectIndex)
            {
                case 0:
                    endPos = firstEndPos;
                    break;
                case 1:
                    endPos = secondEndPos;
                    break;
                case 2:
                    endPos = thirdEndPos;
                    break;
                case 3:
                    endPos = fourthEndPos;
                    break;
            }
            return endPos;
        }
        #endregion

        #region 按键处理
        #region 暂停按钮
        protected void OnPauseRelease(GameObject go)
        {
            
        }

        #endregion

        #region OnResetBackCardsRelease按钮
        public void OnResetBackCardsRelease()
        {
            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();

            // Any button press starts the game timer if it has not started.
            if (GameData.Instance.StartCalcTime == false)
            {
                GameData.Instance.StartCalcTime = true;
            }

            // Resetting is allowed only once the washed list is used up and the open list has
            // cards, so the open cards can be moved back.
            if (washedCardsList.Count > 0)
                return;
            if (OpenCardsList.Count <= 0)
                return;

            // The step is recorded before ResetOpenToBack runs so undo can restore it.
            StepAction stepAction = new StepAction();
            stepAction.IsResetWashedList = true;
            StepActions.Add(stepAction);

            GameData.Instance.steps += 1;
            stepCountsNumber.text = GameData.Instance.steps.ToString();

            CancelSelectCardList(true);
            CheckEffectSetFalse();

            ResetOpenToBack();


            ////重读剩余次数
            if (GameData.Instance.flipCardCount > 1)
            {
                GameData.Instance.flipCardCount--;
                if (GameData.Instance.flipCardCount == 1)
                {
                    //按钮变成无法翻牌
                    StartCoroutine(SetOpenCardDisable(false));
                }
            }


            // After the reset the washed list normally holds cards again, so auto-complete is
            // switched off.
            if (washedCardsList.Count > 0)
                AutoCompleteAction(false);

            CheckDeckCardRender();
        }

        private IEnumerator SetOpenCardDisable(bool resetenable)
        {
            //等两手牌动画结束
            yield return StartCoroutine( GameHelper.Init.WaitForRealSeconds(0.5f));

            // Passing false hides the reset button and shows the disabled background in its place.
            btnResetBackCards.gameObject.SetActive(resetenable);
            this.unenableSpritebg.SetActive(!resetenable);
        }

        private void ResetOpenToBack()
        {
            if (washedCardsList.Count > 0)
                return;
            if (OpenCardsList.Count <= 0)
                return;

            Vector3 endPos;
            int plusFlyDuration = 0;
            // Cards are walked from the top of the open list down, so the top open card ends up at
            // washedCardsList[0] and the bottom open card becomes the washed list's top.
            // OpenCardsList.Count stays fixed in the loop because the list is cleared only
            // afterwards.
            for (int i = OpenCardsList.Count - 1; i > -1; i--)
            {
                PokerCard card = OpenCardsList[i];

                card.IsInGamePool = false;
                card.CardColumn = -2;
                washedCardsList.Add(card);
                endPos = this.initCardPos;
                // Cards fall into three timing tiers by order. With 9 open cards, Count/3 is 3 and
                // Count*2/3 is 6, so i = 8..6 use (0.1, 0.1), i = 5..3 use (0.2, 0), and i = 2..0
                // use (0.25, 0). The second MoveTo argument grows by 5 per card: 5 for i = 8 up to
                // 45 for i = 0.
                if (plusFlyDuration < OpenCardsList.Count/3)
                {
                    card.MoveTo(endPos, (OpenCardsList.Count - i)*5, 0.1f, 0.1f);
                }
                else if (plusFlyDuration < OpenCardsList.Count*2/3)
                {
                    card.MoveTo(endPos, (OpenCardsList.Count - i) * 5, 0.2f, 0f);
                }
                else
                {
                    card.MoveTo(endPos, (OpenCardsList.Count - i) * 5, 0.25f, 0f);
                }
                plusFlyDuration ++;
                card.IsBack = true;
                card.mTransform.SetParent(WashCardsStorageTransform);
                // Each later card becomes the first sibling, below the cards already moved.
                card.mTransform.SetAsFirstSibling();
            }
            RefreshWashedCardListCollider();
            OpenCardsList.Clear();

            // maskForCheck stays active for the 0.3 second tween, which only serves as a timer.
            // SetUpdate(true) makes it run independently of time scale.
            maskForCheck.gameObject.SetActive(true);
            maskForCheck.enabled = true;
            maskForCheck.transform.DOScaleZ(1f, 0.3f).SetUpdate(true).OnComplete(() => {
                maskForCheck.gameObject.SetActive(false);
                maskForCheck.enabled = false;
            });
           
        }
        #endregion

        #region OnPopStepRelease按钮
        public void OnPopStepRelease()
        {
            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();
            // Undo works only while playing and not after game over.
            if (GameData.Instance.state != GameState.Playing)
                return;
            if (GameData.Instance.StartCalcTime == false)
            {
                GameData.Instance.StartCalcTime = true;
            }
            if (GameOver)
            {
                return;
            }
            

            CheckEffectSetFalse();
            CancelSelectCardList(true);

            if (!string.IsNullOrEmpty(HintDescText.text))
            {
                HintDescText.text = string.Empty;
            }

            // popStepTime throttles undo: a press while it is positive does nothing, and each
            // accepted press sets it to 0.2.
            if (popStepTime > 0) return;

            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.ClickUndo);
            popStepTime = 0.2f;
            if (StepActions.Count > 0)
            {
                if (StepActions[StepActions.Count - 1].PreCardIsBack)
                {
                    popStepTime = 0.2f;
                }

                // The step is undone before it is removed. In score mode 3, undoing a reset gives
                // back one flip and re-shows the reset button unless flipCardCount is -1.
                StepActions[StepActions.Count - 1].UndoStep();
                if (StepActions[StepActions.Count - 1].IsResetWashedList
                    && GameData.Instance.scoreMode == 3
                    && GameData.Instance.flipCardCount != -1)
                {
                    GameData.Instance.flipCardCount ++;
                    btnResetBackCards.gameObject.SetActive(true);
                    unenableSpritebg.SetActive(false);
                }
                StepActions.RemoveAt(StepActions.Count - 1);

                // Undo also counts as a step in the step counter.
                GameData.Instance.steps += 1;
                stepCountsNumber.text = GameData.Instance.steps.ToString();

                GameRoot.Instance.PlayOneShot("undo");
                // Undo breaks the collection sound streak.
                EndContinueCollect();
            }

            //控制撤销箭头状态
            if (StepActions.Count <= 0 && btnPopStep.interactable)
            {
                btnPopStep.interactable = false;
                btnPopStepText.color = btnPopStep.colors.disabledColor;
            }

            // Auto-collect is offered only when the washed list is empty; otherwise auto-complete
            // is turned off.
            if (washedCardsList.Count <= 0)
                CheckCanAutoCollect();
            else
                AutoCompleteAction(false);
        }
        #endregion

        #region OnAutoCompleteRelease
        public void OnAutoCompleteRelease()
        {
            // The flag is set before the background double-click so PlayCollectSound stays silent
            // for each card.
            IsAutoCompleting = true;
            if (GameRoot.Instance != null)
            {
                GameRoot.Instance.PlayOneShot("autowin");
            }
            OnBgDoubleClick();
        }
        #endregion

        #region 开始游戏按钮
        public void OnStartGameRelease()
        {
            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.NewGamePanelClicked);

            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();
            GameRoot.Instance.PlayOneShot("button_click");
            NewGamePanel.Instance.Show();
           
        }
        #endregion
        #region 更多游戏按钮
        public void OnMoreGameRelease()
        {
            // The button toggles: a shown panel is hidden and nothing else happens.
            if (MoreGamePanel.Instance != null && MoreGamePanel.Instance.show)
            {
                MoreGamePanel.Instance.Hide();
                return;
            }
            GameRoot.Instance.PlayOneShot("button_click");
            if (MoreGamePanel.Instance == null)
            {
                // Each panel is created from its prefab on first use. The code then relies on the
                // new instance setting the static Instance.
                Instantiate(Resources.Load("Prefabs/MoreGamePanel1"));
            }
            MoreGamePanel.Instance.Show();
           
        }
        #endregion

        #region 设置按钮
        public void OnSettingRelease()
        {
            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SettingPanelClicked);

            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();
            GameRoot.Instance.PlayOneShot("button_click");

            if (SettingPanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/SettingPanelIOS"));
            }
            SettingPanel.Instance.Show();
        }
        #endregion

        #region 关卡地图按钮
        public void OnMapBtnRelease()
        {
            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.StylePanelClicked);

            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();
            GameRoot.Instance.PlayOneShot("button_click");
            if (StylePanel.Instance == null)
            {
                Instantiate(Resources.Load("Prefabs/StylePanel"));
            }
            StylePanel.Instance.Show();
        }
        #endregion

        #region Daily Challenge
        public void OnChallengeRelease()
        {
            // Sync is started if needed and checked again right away. If it is still not synced, a
            // network failure alert is shown instead of the panel.
            if (!TimeManager.Init.Sync)
            {
                TimeManager.Init.StartTimeSync();
            }

            if (TimeManager.Init.Sync)
            {
                if (DailyChallengePanel.Instance == null)
                {
                    Instantiate(Resources.Load("Prefabs/DailyChallengePanel"));
                }
                DailyChallengePanel.Instance.Show();

            }
            else
            {
                AlertPanel.Instance.Show(AlertStatus.DailyNetFail);
            }
            
        }
        #endregion

        #region 返回键
        public void OnBackKeyRelease()
        {
            Application.Quit();
        }
        #endregion

        #region 提示按键
        public void OnHintRelease()
        {
            if (MoreGamePanel.Instance != null)
                MoreGamePanel.Instance.Hide();

            if (GameData.Instance.state != GameState.Playing)
                return;

            if (GameData.Instance.StartCalcTime == false)
            {
                GameData.Instance.StartCalcTime = true;
            }

            AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.ClickHint);
            Hint();
        }
        #endregion
        #endregion

        #region OnCardAreaRelease
        public void OnCardAreaRelease(int toColumn)
        {
            // Dropping onto a card area works only with a selection and only onto an empty column
            // 0 to 6.
            if (SelectedCardsList.Count <= 0)
                return;
            // The source column is read before the move.
            int fromColumn = SelectedCardsList[0].CardColumn;
            if (DealCardsTotalList[toColumn].Count > 0)
            {
                return;
            }
            CheckEffectSetFalse();
            bool changecard = CardsFromSelectedToPlayPool(toColumn, true, false);

            if (SelectedCardsList.Count > 0)
            {
                SelectedCardsList.Clear();
            }

            // Auto-collect is checked only after an actual move, not from the open list, and only
            // when the washed list is empty.
            if (changecard && fromColumn != -1 && washedCardsList.Count <= 0)
                CheckCanAutoCollect();
        }
        #endregion
        #region OnCollectAreaRelease
        public void OnCollectAreaRelease(int toColumn)
        {
            if (SelectedCardsList.Count <= 0)
                return;
            CheckEffectSetFalse();
            // Collection piles use column numbers 7 to 10, so the area index is shifted by 7.
            OnPlayerRelease(-99, toColumn + 7, false, false, true);
        }
        #endregion

        void Hint()
        {

            if (GameData.Instance.state != GameState.Playing)
                return;

            // A hint already on screen blocks a new search.
            if (showHint)
            {

                return;
            }

            CancelSelectCardList(true);

            // haveCanMoveCards is cleared first, and OperateHint may set it while filling
            // HintObjList. currentHint and hintDelay are reset so display starts from the first
            // hint.
            haveCanMoveCards = false;
            OperateHint(true);

            currentHint = -1;
            hintDelay = -1f;
            if (HintObjList.Count > 0)
            {
                showHint = true;
            }

            // In score mode 3, when the reset button's scale effect component is enabled while its
            // object is inactive, any found move is discarded and the game goes to Lose.
            if (Data.GameData.Instance.scoreMode == 3)
            {
                if (!btnResetBackCardsScaleEff.gameObject.activeSelf && btnResetBackCardsScaleEff.enabled)
                {
                    if (haveCanMoveCards)
                    {
                        haveCanMoveCards = false;
                    }
                }
            }


            if (!haveCanMoveCards)
            {
                Lose();
            }
        }

        /// <summary>
        /// 输了
        /// </summary>
        void Lose()
        {
            // Losing is skipped during a replay and when the position is already a win; CheckIsWin
            // then runs the win flow itself.
            if (IsShowReplay)
                return;
            if (CheckIsWin())
                return;

            if (maskForCheck.enabled)
            {
                maskForCheck.enabled = false;
            }

            // The game-over panel is created on first use and reparented under UIParent each time.
            if(GameOverPanel.Instance==null)
            {
                Instantiate(Resources.Load("Prefabs/GameOverPanel"));
            }
            GameOverPanel.Instance.transform.SetParent(UIParent);
            GameOverPanel.Instance.Show();
        }

        void OperateHint(bool showHint = true)
        {
            // The list is reused across hints and each check below appends to it, so the order of
            // checks sets the order of hints.
            if (HintObjList == null)
            {
                HintObjList = new List<HintObj>();
            }
            else
            {
                HintObjList.Clear();
            }
            CheckGameColumns(showHint);
            CheckGameToCollectionList(showHint);
            CheckOpenListLastOneToGamePool(showHint);
            CheckOpenListLastOneToCollection(showHint);
            CheckOpenListToOpen(showHint);
            CheckOpenList(showHint);

        }



        #region 获得一个或两个列表中显示的牌
        private void GetAllOpenCardsInTwoColumns(int indexOne, int indexTwo)
        {
            if (checkedCardsList.Count > 0)
                checkedCardsList.Clear();
            // The flags cross over. The first column gets effect and top-only mode only when the
            // second is a collection pile (7 to 10). The second column gets the effect unless the
            // first is the open list. For columns 2 and 5, all face-up cards of 2 are gathered
            // plainly, then all face-up cards of 5 with effect.
            bool willOpenCard = indexOne == -1 ? false : true ;
            bool isCollectionList = (indexTwo >= 7 && indexTwo <= 10) ? true : false ;
            GetCheckedCardsFromAColumn(indexOne, isCollectionList,isCollectionList);
            GetCheckedCardsFromAColumn(indexTwo, willOpenCard, isCollectionList);
        }
        #endregion
        #region 获得一个列表中显示的牌
        private void GetAllOpenCardInAColumn(int index,bool islast=true)
        {
            if (checkedCardsList.Count > 0)
                checkedCardsList.Clear();
            // Effects are always applied here. islast chooses between the top card and every
            // face-up card for columns 0 to 6.
            GetCheckedCardsFromAColumn(index, true,islast);
        }
        #endregion
        private void GetCheckedCardsFromAColumn(int column, bool iseffect = false,bool islast=false)
        {
            // Both flags matter only for columns 0 to 6. The open list, washed list and collection
            // piles ignore them.
            if (column > -1 && column < 7)
            {
                if (DealCardsTotalList[column].Count > 0)
                {
                    // Top-only mode adds nothing when the top card is face down. The full mode
                    // adds every face-up card in list order.
                    if (islast)
                    {
                        if (!DealCardsTotalList[column][DealCardsTotalList[column].Count - 1].IsBack)
                        {
                            PokerCard checkPokerCard =
                                DealCardsTotalList[column][DealCardsTotalList[column].Count - 1];

                            checkPokerCard.IsChecking = true;

                            
                            if (iseffect)
                            {
                                checkPokerCard.SetDoScale(true);
                                checkPokerCard.IsSelecting = true;
                                checkPokerCard.DragAndDropController.IsEnable = true;
                                checkPokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                            }
                            checkedCardsList.Add(checkPokerCard);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < DealCardsTotalList[column].Count; i++)
                        {
                            if (!DealCardsTotalList[column][i].IsBack)
                            {

                                PokerCard checkPokerCard = DealCardsTotalList[column][i];

                                checkPokerCard.IsChecking = true;

                                if (iseffect)
                                {
                                    checkPokerCard.SetDoScale(true);
                                    checkPokerCard.DragAndDropController.IsEnable = true;
                                    checkPokerCard.IsSelecting = true;
                                    checkPokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                                }
                                checkedCardsList.Add(checkPokerCard);
                            }
                        }
                    }
                }
            }
            else if (column == -1)
            {
                // The open list's top card always gets the scale effect, selection and drag. Its
                // colliders are refreshed after reparenting.
                if (OpenCardsList.Count > 0)
                {
                    PokerCard checkPokerCard = OpenCardsList[OpenCardsList.Count - 1];

                    checkPokerCard.IsChecking = true;

                    checkPokerCard.SetDoScale(true);
                    checkedCardsList.Add(checkPokerCard);

                    checkPokerCard.IsSelecting = true;
                    checkPokerCard.DragAndDropController.IsEnable = true;
                    checkPokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                    RefreshOpenListCollider();
                }

            }
            else if (column == -2)
            {
                // The washed list uses a different scale effect. When it is empty, the reset
                // button's scale effect is enabled instead, which Hint reads in score mode 3.
                if (washedCardsList.Count > 0)
                {
                    PokerCard checkPokerCard = washedCardsList[washedCardsList.Count - 1];

                    checkPokerCard.IsChecking = true;

                    checkPokerCard.SetScaleEffect(true);
                    checkPokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                    checkedCardsList.Add(checkPokerCard);
                }
                else
                    btnResetBackCardsScaleEff.enabled = true;

            }
            else if (column >= 7 && column <= 10)
            {
                // Only a collection pile's top card is marked and reparented, without any scale
                // effect.
                if (CollectionCardsTotalList[column - 7].Count > 0)
                {
                    PokerCard checkPokerCard =
                        CollectionCardsTotalList[column - 7][CollectionCardsTotalList[column - 7].Count - 1];
                    checkPokerCard.IsChecking = true;

                    checkPokerCard.SetParent(CheckStorageTransform, SiblingSite.NotSite);
                    checkedCardsList.Add(checkPokerCard);
                }
            }


        }
    }
}
