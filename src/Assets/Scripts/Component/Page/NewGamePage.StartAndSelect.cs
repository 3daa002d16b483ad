/*
 * Starts, resumes and loads solitaire deals, and handles picking up and dropping cards on the
 * board. StartGame is the shared entry point: a continued game reloads saved state, while a
 * restart, winning deal or daily challenge replays the card list in
 * GameData.Instance.PokerCardsListForRestart, and other games call InitCards. A winning deal or
 * daily challenge is fetched over HTTP in a coroutine, which fills that list and then calls
 * StartGame. When a card is touched, OnPlayerSelected moves cards into SelectedCardsList and fills
 * DealCardsMoveInAllowState with the legal targets. OnPlayerRelease uses those flags and the drop
 * position to move the cards or return them.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        /// <summary>
        /// New Game And reset
        /// </summary>
        /// <param name="showAd">If showAd,will auto show ad.</param>
        public void StartGame(bool showAd = true)
        {
            // UpdateGameData returns at once for a continued game, so only a fresh deal adds to
            // the play counters in PlayerData.
            UpdateGameData();

            // Clears the per-game flags so that a previous game's auto-complete, game-over or
            // auto-tip state does not carry into this one.
            IsAutoCompleting = false;
            scoresoundIndex = 1;
            GameOver = false;
            showAutoTip = false;

            SetNewGameEffect(false);
            // Undo starts disabled. The end of OnPlayerRelease enables it again once StepActions
            // holds an entry.
            btnPopStep.interactable = false;
            btnPopStepText.color = btnPopStep.colors.disabledColor;
            HintDescText.text = string.Empty;

            IsGamePageShow = true;

            // The fresh-deal branch below assigns score again from GameData.Instance.score, so
            // this -52 is not the final value on that path.
            if (GameData.Instance.scoreMode == (int)BubbleController.ScoreMode.VEGAS)
            {
                score = -52;
            }

            // Continue path: the board comes from GameDataGet instead of a deal. The timer stays
            // stopped until OnPlayerSelected sets StartCalcTime on the first touch.
            if (GameData.Instance.IsContinue)
            {
                GameData.Instance.StartCalcTime = false;
                GameDataGet();

                if (!CommonSetting.Instance.RefreshCollectSite)
                {
                    CommonSetting.Instance.RefreshCollectSite = true;
                }

                CheckDeckCardRender();
            }
            else
            {
                // Fresh-deal path: undo history and the card lists are emptied before any cards
                // are built.
                if (StepActions.Count > 0)
                {
                    StepActions.Clear();
                }

                ClearLists();

                // Random.Range with int bounds returns 0 to 99, so values 0 to 59 pass. That gives
                // the full-screen ad 60 chances in 100, and only when showAd is set and
                // PlayerData.RemvoeAd is false.
                if (showAd && !PlayerData.Instance.RemvoeAd && UnityEngine.Random.Range(0, 100) < 60)
                {
                    ADController.Init.RefreshFullAd(1);
                }

                score = GameData.Instance.score;
                stepCountsNumber.text = GameData.Instance.steps.ToString();
                scoreValueNumber.text = GameData.Instance.score.ToString();
                clockTime = GameData.Instance.playTotalTime;
                CalculateTime(clockTime);

                // The deal mask is switched on here. Further down, the mask is switched off again
                // if washedCardsList does not hold 52 cards.
                if (!maskForDealCard.enabled)
                {
                    maskForDealCard.enabled = true;
                }

                // A restart keeps the WinningDeal value already stored in GameData. Every other
                // fresh deal stores the page's current flag.
                if (!GameData.Instance.IsRestart)
                {
                    GameData.Instance.WinningDeal = WinningDeal;
                }
                GameData.Instance.StartCalcTime = false;

                // The stored order is replayed only when the list holds exactly 52 entries. Any
                // other count, including an empty list, falls back to InitCards. Both flags are
                // cleared afterwards, so the next plain new game does not replay this deal.
                if (GameData.Instance.IsRestart || WinningDeal || GameData.Instance.DailyChallenge)
                {
                    if (GameData.Instance.PokerCardsListForRestart.Count == 52)
                    {
                        InitialRestartCards();
                        GameData.Instance.Intial();
                    }
                    else
                    {
                        InitCards();
                    }

                    GameData.Instance.IsRestart = false;
                    WinningDeal = false;
                }
                else
                {
                    InitCards();
                }
            }


            // With one-card draw the btnResetBackCards button is hidden and unenableSpritebg is
            // shown. Any other draw count reverses this.
            if (GameData.Instance.flipCardCount == 1)
            {
                btnResetBackCards.gameObject.SetActive(false);
                unenableSpritebg.SetActive(true);
            }
            else
            {
                btnResetBackCards.gameObject.SetActive(true);
                unenableSpritebg.SetActive(false);
            }

            if (!CommonSetting.Instance.UpdateSite)
            {
                CommonSetting.Instance.UpdateSite = true;
            }

            // The mask stays on only while washedCardsList still holds all 52 cards.
            if (washedCardsList.Count != 52 && maskForDealCard.enabled)
            {
                maskForDealCard.enabled = false;
            }

            // When washedCardsList is empty, as can happen in a resumed game, a win is checked
            // first. If there is no win, auto-collect is checked. Otherwise the auto-complete
            // button is moved to y = -120.
            if (washedCardsList.Count <= 0)
            {
                bool isWin = CheckIsWin();
                if (!isWin)
                {
                    CheckCanAutoCollect();
                }
            }
            else
            {
                btnAutoComplete.transform.localPosition = new Vector2(btnAutoComplete.transform.localPosition.x, -120);
            }

            // Holds one flag per drop target: indexes 0-6 match the play columns in
            // DealCardsTotalList and 7-10 match the four collection piles. The list is created
            // once with 11 false entries and is reset in place on later games.
            if (DealCardsMoveInAllowState == null)
            {
                DealCardsMoveInAllowState = new List<bool>(11);
                for (int i = 0; i < 11; i++)
                {
                    DealCardsMoveInAllowState.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < DealCardsMoveInAllowState.Count; i++)
                {
                    DealCardsMoveInAllowState[i] = false;
                }
            }

            CheckWinDealSolution();
        }

        public void UpdateGameData()
        {
            // Resuming a saved game is not counted as a new play.
            if (GameData.Instance.IsContinue)
                return;

            // Each play is counted by draw mode (1 or 3), score mode (standard or Vegas) and daily
            // challenge. Any other value adds nothing to those counters. The start is then
            // reported through AppsFlyerScript.
            if (GameData.Instance.StartGameDrawStatue == 1)
            {
                PlayerData.Instance.OneCardPlayCounts++;
            }
            else if (GameData.Instance.StartGameDrawStatue == 3)
            {
                PlayerData.Instance.ThreeCardsPlayCounts++;
            }

            if (GameData.Instance.scoreMode == (int)BubbleController.ScoreMode.STANDARD)
            {
                PlayerData.Instance.ScoreClassicPlayCounts++;
            }
            else if (GameData.Instance.scoreMode == (int)BubbleController.ScoreMode.VEGAS)
            {
                PlayerData.Instance.ScoreVegasPlayCounts++;
            }

            if (GameData.Instance.DailyChallenge)
            {
                PlayerData.Instance.DailyChallengePlayCounts++;
            }

            AppsFlyerScript.Init.TrackGameStart();
        }

        public void StartWinDealGame(bool showAd = true)
        {
            // Vegas scoring blocks winning deals. The alert is shown and the current game is left
            // untouched, because this return comes before anything is cleared.
            if (CommonSetting.Instance.ScoreMode == (int)BubbleController.ScoreMode.VEGAS)
            {
                AlertPanel.Instance.Show(AlertStatus.VegasAlert);
                return;
            }

            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }

            ClearLists();

            // The download and a 1.8-second timer run side by side. Whichever finds startWinDeal
            // still false sets it to true and starts the game, so the other one then does nothing.
            // For example, a reply after 2 seconds is ignored because the timer has already
            // started a bundled deal.
            startWinDeal = false;
            StartCoroutine(LoadRandomWinningDeal(showAd));
            StartCoroutine(StopLoadRandomWinningDeal(showAd));
        }

        IEnumerator LoadRandomWinningDeal(bool showAd = true)
        {
            // The type parameter is 3 for three-card draw and 1 otherwise, so the fetched deal
            // matches the current draw setting.
            var path = string.Format("http://deals.example:8090/get-game?type={0}", CommonSetting.Instance.Draw3 ? 3 : 1);
            Debug.Log(path);
            using (UnityWebRequest www = UnityWebRequest.Get(path))
            {
                yield return www.Send();
                // The request may finish after the timer has already started a game. In that case
                // startWinDeal is true and the reply is dropped.
                if (!startWinDeal)
                {
                    startWinDeal = true;
                    // Only a finished request with status 200 is parsed as WinDealWithSolution.
                    // The deal number is its name with ".json" removed. Any other result passes
                    // empty strings, which makes PlayWinDeal choose a bundled deal.
                    if (www.isDone && www.responseCode == 200)
                    {
                        Debug.Log(www.downloadHandler.text);
                        var jsonGameData = JsonUtility.FromJson<WinDealWithSolution>(www.downloadHandler.text);
                        ClearReplayStatus();
                        SetSolutionData(jsonGameData);
                        PlayWinDeal(jsonGameData.name.Replace(".json", string.Empty), jsonGameData.game, showAd);
                    }
                    else
                    {
                        ClearReplayStatus();
                        PlayWinDeal(string.Empty, string.Empty, showAd);
                    }
                }
            }
        }

        void PlayWinDeal(string windealnumber, string resetList, bool showAd = true)
        {
            Debug.Log("windeal number: " + windealnumber);
            // Copies the current settings into GameData. The draw count goes into cardMode, into
            // StartGameDrawStatue (which UpdateGameData counts) and into UpLoadDraw3. Restart and
            // daily flags are cleared, so StartGame treats this deal as a winning deal only.
            GameData.Instance.scoreMode = CommonSetting.Instance.ScoreMode;
            GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
            GameData.Instance.UpLoadDraw3 = GameData.Instance.cardMode == 3;
            GameData.Instance.ChangeDrawMode = false;
            GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
            GameData.Instance.Intial();
            GameData.Instance.IsRestart = false;
            GameData.Instance.DailyChallenge = false;
            // WinningDeal set to true sends StartGame into the replay branch, where the card list
            // from below is laid out and the flag is cleared again.
            WinningDeal = true;
            GameData.Instance.WinningDealNumber = windealnumber;

            // An empty resetList loads a bundled deal from Resources at "Data/{cardMode}/{index}".
            if (string.IsNullOrEmpty(resetList))
            {
                // Int Random.Range excludes the upper bound, so the index runs from 0 to count-1
                // for the current draw mode.
                int windealindex = UnityEngine.Random.Range(0, GameData.Instance.cardMode == 1 ? Config.WinDealDraw1LocalCount : Config.WinDealDraw3LocalCount);
                var textAsset = Resources.Load<TextAsset>(string.Format("Data/{0}/{1}", GameData.Instance.cardMode, windealindex));
                if (textAsset != null)
                {
                    // The deal number is index+1 padded to ten digits. For example, index 41 gives
                    // "0000000042".
                    GameData.Instance.WinningDealNumber = (windealindex + 1).ToString("D10");
                    resetList = textAsset.text;
                }
            }

            if (!string.IsNullOrEmpty(resetList))
            {
                Debug.Log("Winning Deal resetList: " + resetList);
                // resetList is '_'-separated, with one entry per card, and each entry is parsed by
                // StringToPokerCardsForRestart. StartGame replays the list only if this gives
                // exactly 52 entries.
                string[] cardlist = resetList.Split('_');
                Debug.Log("Game Poker Count: " + cardlist.Length);
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                for (int i = 0; i < cardlist.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(cardlist[i]));
                }
            }
            else
            {
                // With no deal from the server or from Resources, both flags are cleared, so
                // StartGame calls InitCards for an ordinary deal.
                GameData.Instance.IsRestart = false;
                WinningDeal = false;
            }

            StartGame(showAd);
        }

        IEnumerator StopLoadRandomWinningDeal(bool showAd = true)
        {
            // The download gets 1.8 seconds to claim startWinDeal. If it has not, this coroutine
            // claims it and starts a bundled deal through PlayWinDeal with empty strings.
            yield return new WaitForSeconds(1.8f);

            if (!startWinDeal)
            {
                StopCoroutine(LoadRandomWinningDeal());
                startWinDeal = true;
                ClearReplayStatus();
                PlayWinDeal(string.Empty, string.Empty, showAd);
            }
        }

        public void StartDailyChallenge(DateTime dTime)
        {
            // Builds the date as year, two-digit month and two-digit day. For example, month 3 and
            // day 5 become "03" and "05" after the year. Only the date part of dTime is kept in
            // GameData.
            string date = string.Format("{0}{1}{2}",
                dTime.Year,
                dTime.Month < 10 ? "0" + dTime.Month : dTime.Month.ToString(),
                dTime.Day < 10 ? "0" + dTime.Day : dTime.Day.ToString());
            GameData.Instance.DailyDateTime = dTime.Date;
            GameData.Instance.DailyChallenge = true;
            StartDailyChallenge(date);
        }

        public void StartDailyChallenge(string date)
        {
            // Clears the board first. The state is then set to LevelClear, so OnPlayerSelected
            // ignores touches while the download runs, because it acts only in the Playing state.
            if (StepActions.Count > 0)
            {
                StepActions.Clear();
            }

            ClearGame();
            ClearReplayStatus();
            GameData.Instance.state = GameState.LevelClear;

            // StartCoroutine runs LoadDailyChallenge only up to its first yield, so StartLoading
            // below still runs before the coroutine calls EndLoading.
            StartCoroutine(LoadDailyChallenge(date));

            if (LoadingPanel.Instance == null)
            {
                // The loading panel prefab is instantiated only when no LoadingPanel instance
                // exists yet.
                Instantiate(Resources.Load("Prefabs/LoadingPanel"));
            }
            LoadingPanel.Instance.StartLoading();

            PlayerData.Instance.CheckNewChallengeDate(date);
        }

        private IEnumerator LoadDailyChallenge(string date)
        {
            string url = string.Format("http://deals.example:8090/get-everyday?date={0}&type={1}", date, CommonSetting.Instance.Draw3 ? 3 : 1);
            WWW www = new WWW(url);
            yield return www;

            // The loading panel is closed as soon as the request ends, whether it succeeded or
            // failed.
            if (LoadingPanel.Instance != null)
            {
                LoadingPanel.Instance.EndLoading();
            }

            if (string.IsNullOrEmpty(www.error))
            {
                ClearReplayStatus();
                // Daily challenges always use standard scoring, whatever the setting. IsContinue
                // is set to false so that StartGame deals from the downloaded list rather than
                // from saved state.
                GameData.Instance.scoreMode = (int)BubbleController.ScoreMode.STANDARD;
                GameData.Instance.cardMode = CommonSetting.Instance.Draw3 ? 3 : 1;
                GameData.Instance.StartGameDrawStatue = GameData.Instance.cardMode;
                GameData.Instance.Intial();
                GameData.Instance.IsRestart = false;
                GameData.Instance.IsContinue = false;

                var dailyData = JsonUtility.FromJson<WinDealClass>(www.text);
                // content uses the same '_'-separated card format as the winning deals.
                string[] cardlist = dailyData.content.Split('_');
                GameData.Instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                for (int i = 0; i < cardlist.Length; i++)
                {
                    GameData.Instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(cardlist[i]));
                }

                StartGame();
            }
            else
            {
                // On a download error no game starts. The new-game button effect is re-enabled and
                // an alert is shown. The request is disposed on both paths.
                SetNewGameEffect(true);
                AlertPanel.Instance.Show(AlertStatus.DailyDataError);
            }
            www.Dispose();
        }

        /// <summary>
        /// 清空游戏数据
        /// </summary>
        public void ClearGame()
        {
            // Resets the board to an empty state: lists, the step and score texts, the clock at 0,
            // auto-complete, undo history and the undo button.
            GameOver = false;
            ClearLists();

            stepCountsNumber.text = "0";
            scoreValueNumber.text = "0";
            clockTime = 0;
            CalculateTime(clockTime);

            AutoCompleteAction(false);

            StepActions.Clear();
            btnPopStep.interactable = false;
            btnPopStepText.color = btnPopStep.colors.disabledColor;
        }

        public void SetNewGameEffect(bool isenable)
        {
            // Sets whether the new-game effect runs and puts the button's scale back to 1.
            btnNewGameEffect.IsEnable = isenable;
            btnNewGameEffect.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// 初始化 两个容器的对象
        /// </summary>
        void InitCards()
        {
            // Dropping any stored deal keeps later StartGame calls from treating it as a replay.
            // InitialCards and WashCards then build a new deal.
            if (GameData.Instance.PokerCardsListForRestart.Count > 0)
            {
                GameData.Instance.PokerCardsListForRestart.Clear();
            }
            InitialCards();
            WashCards();
        }

        private void OnPlayerSelected(PokerCard thispokercard)
        {
            // Any touch hides the more-games panel, even when the game state does not allow play.
            if (MoreGamePanel.Instance != null)
            {
                MoreGamePanel.Instance.Hide();
            }

            if (GameData.Instance.state != GameState.Playing)
            {
                return;
            }

            // The first touch in a game starts the game timer.
            if (!GameData.Instance.StartCalcTime)
            {
                GameData.Instance.StartCalcTime = true;
            }

            CheckEffectSetFalse();

            //检查当前是否有选中的牌堆，如果有则退回之前选中牌堆的初始位置，清空原选中，然后在选中新牌堆
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(true);
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    if (SelectedCardsList[i].IsSelecting)
                        SelectedCardsList[i].IsSelecting = false;
                }
                SelectedCardsList.Clear();
            }

            // selectIndex is -1 for a face-down card and the card's position when it is found in a
            // play column 0-6. In all other cases it stays -2. RefreshSelected decides from it
            // which cards to lift.
            int selectIndex = -2;
            if (thispokercard.IsBack)
            {
                selectIndex = -1;
            }
            else
            {
                var selectColumn = thispokercard.CardColumn;
                if (selectColumn >= 0 && selectColumn < 7)
                {
                    for (int i = 0; i < DealCardsTotalList[selectColumn].Count; i++)
                    {
                        if (DealCardsTotalList[selectColumn][i] == thispokercard)
                        {
                            selectIndex = i;
                            break;
                        }
                    }
                }
            }

            RefreshSelected(selectIndex);
        }

        public void CheckEffectSetFalse()
        {
            // Turns off every highlight and scale effect. Each checked card is returned to the
            // storage transform of its area, chosen by CardColumn: the wash pile, the open cards,
            // play column 0-6, or collection pile CardColumn-7. checkedCardsList is then emptied.
            if (maskForCheck.enabled)
            {
                maskForCheck.enabled = false;
            }

            if (btnResetBackCardsScaleEff.enabled)
            {
                btnResetBackCardsScaleEff.enabled = false;
            }

            //将动画都搞成没效果的,因为鼠标已经不滑动了
            for (int i = 0; i < dealcardbggroundScaleEffs.Length; i++)
            {
                SetDealCardEffect(false, i);
            }
            for (int i = 0; i < cardCollectionbggroundScaleEff.Length; i++)
            {
                SetCardCollectionEffect(false, i);
            }

            if (checkedCardsList.Count > 0)
            {
                for (int i = 0; i < checkedCardsList.Count; i++)
                {
                    checkedCardsList[i].IsChecking = false;
                    checkedCardsList[i].SetScaleEffect(false);
                    checkedCardsList[i].SetDoScale(false);
                    if (checkedCardsList[i].CardColumn == (int)Position.Washcard)
                    { checkedCardsList[i].SetParent(WashCardsStorageTransform, SiblingSite.NotSite); }
                    else if (checkedCardsList[i].CardColumn == (int)Position.OpenCards)
                    { checkedCardsList[i].SetParent(OpenListStorageTransform, SiblingSite.NotSite); }
                    else if (checkedCardsList[i].CardColumn > -1 && checkedCardsList[i].CardColumn < 7)
                    { checkedCardsList[i].SetParent(DealAreaStorageTransforms[checkedCardsList[i].CardColumn], SiblingSite.NotSite); }
                    else if (checkedCardsList[i].CardColumn >= 7)
                    { checkedCardsList[i].SetParent(CollectAreaStorageTransforms[checkedCardsList[i].CardColumn - 7], SiblingSite.NotSite); }
                }
            }
            checkedCardsList.Clear();
        }

        void SetDealCardEffect(bool iseffect, int index)
        {
            // enabled is written only when it would change.
            if (iseffect)
            {
                if (!dealcardbggroundScaleEffs[index].enabled)
                {
                    dealcardbggroundScaleEffs[index].enabled = true;
                }
            }
            else
            {
                if (dealcardbggroundScaleEffs[index].enabled)
                {
                    dealcardbggroundScaleEffs[index].enabled = false;
                }
            }
        }

        void SetCardCollectionEffect(bool iseffect, int index)
        {
            // Same pattern as SetDealCardEffect, applied to the collection pile backgrounds.
            if (iseffect)
            {
                if (!cardCollectionbggroundScaleEff[index].enabled)
                {
                    cardCollectionbggroundScaleEff[index].enabled = true;
                }
            }
            else
            {
                if (cardCollectionbggroundScaleEff[index].enabled)
                {
                    cardCollectionbggroundScaleEff[index].enabled = false;
                }
            }
        }

        void RefreshSelected(int selectIndex = -1)
        {
            //当在此点击时一般都是为了取消当前操作,而且此时已经选中一列
            //不让它往所选列的位置上的判断走
            if (SelectedCardsList.Count > 0)
            {
                BackToTheOriginalColumnByDoTween(true);
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    if (SelectedCardsList[i].IsSelecting)
                        SelectedCardsList[i].IsSelecting = false;
                }
                SelectedCardsList.Clear();
            }
            else if (SelectedCardsList.Count == 0)
            {
                if (SelectedCardColumn == (int)Position.OpenCards)
                {
                    // From the open cards only the top card is lifted, and it is removed from
                    // OpenCardsList.
                    if (OpenCardsList.Count > 0)
                    {
                        PokerCard card = OpenCardsList[OpenCardsList.Count - 1];
                        card.IsSelecting = true;
                        SelectedCardsList.Add(card);
                        OpenCardsList.RemoveAt(OpenCardsList.Count - 1);
                        RefreshOpenListCollider();

                        SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(SelectedCardColumn, 0);
                    }
                }
                else if (SelectedCardColumn > -1 && SelectedCardColumn < 7)
                {
                    // -1 is treated as 0, so every face-up card in the column is taken. Example:
                    // in a 5-card column where indexes 0-2 are face down, touching index 3 gives
                    // startIndex 3 and selects 2 cards.
                    var selectIndexValue = selectIndex == -1 ? 0 : selectIndex;
                    var startIndex = -1;
                    for (int i = selectIndexValue; i < DealCardsTotalList[SelectedCardColumn].Count; i++)
                    {
                        if (!DealCardsTotalList[SelectedCardColumn][i].IsBack)
                        {
                            if (startIndex == -1)
                            {
                                startIndex = i;
                            }
                            PokerCard card = DealCardsTotalList[SelectedCardColumn][i];
                            card.IsSelecting = true;
                            SelectedCardsList.Add(card);
                        }
                    }
                    var index = DealCardsTotalList[SelectedCardColumn].Count;
                    var count = SelectedCardsList.Count;
                    // The range removed is always the last count cards. This matches the selection
                    // only when the face-up cards from startIndex run to the end of the column. In
                    // the example above, indexes 3 and 4 are removed.
                    DealCardsTotalList[SelectedCardColumn].RemoveRange(index - count, count);
                    SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(SelectedCardColumn, startIndex);
                }
                else if (SelectedCardColumn >= 7 && SelectedCardColumn < 11)
                {
                    // A collection pile in 7-10 gives up only its top card, at pile index
                    // SelectedCardColumn-7.
                    if (CollectionCardsTotalList[SelectedCardColumn - 7].Count > 0)
                    {
                        PokerCard card = CollectionCardsTotalList[SelectedCardColumn - 7][CollectionCardsTotalList[SelectedCardColumn - 7].Count - 1];
                        card.IsSelecting = true;
                        SelectedCardsList.Add(card);
                        CollectionCardsTotalList[SelectedCardColumn - 7].RemoveAt(CollectionCardsTotalList[SelectedCardColumn - 7].Count - 1);
                        RefreshCollectionListsCollider(SelectedCardColumn);

                        SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(SelectedCardColumn, 0);
                    }
                }
            }

            if (SelectedCardsList.Count > 0)
            {
                // Only the lifted cards can be dragged. They are parented under
                // SelectListStorageTransform so they move together.
                for (int i = 0; i < SelectedCardsList.Count; i++)
                {
                    SelectedCardsList[i].DragAndDropController.IsEnable = true;
                    SelectedCardsList[i].mTransform.SetParent(SelectListStorageTransform);
                }
            }
        }

        private void SetPokerCardList_Deal_ParaList_isMoveIn_Allowed(int selectColumn, int columnIndex)
        {
            // A column below -1 means no valid source, so every target is cleared.
            if (selectColumn <= -2)
            {
                for (int i = 0; i < DealCardsMoveInAllowState.Count; i++)
                {
                    DealCardsMoveInAllowState[i] = false;
                }
                return;
            }

            PokerCard theOldestCard = null;
            if (SelectedCardsList.Count > 0)
            {
                theOldestCard = SelectedCardsList[0];
            }
            // With nothing selected there is nothing to place, so every target stays false.
            if (theOldestCard == null)
            {
                for (int i = 0; i < DealCardsMoveInAllowState.Count; i++)
                {
                    DealCardsMoveInAllowState[i] = false;
                }
                return;
            }

            // Play-column rule, tested on the first selected card. An empty column accepts only a
            // 13. Otherwise the top card must be one higher and of a different CardColor. For
            // example, a 7 may go on an 8 of the other color. The source column always stays
            // false.
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                DealCardsMoveInAllowState[i] = false;
                if (i == selectColumn)
                    continue;
                if (DealCardsTotalList[i].Count <= 0)
                {
                    if (theOldestCard.CardNumber == 13)
                    {
                        DealCardsMoveInAllowState[i] = true;
                    }
                }
                else
                {
                    var index = DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardNumber;
                    var color = DealCardsTotalList[i][DealCardsTotalList[i].Count - 1].CardColor;

                    if (index == theOldestCard.CardNumber + 1 && theOldestCard.CardColor != color)
                    {
                        DealCardsMoveInAllowState[i] = true;
                    }
                }
            }

            // Collection rule, tested on the last selected card. An empty pile needs a 1.
            // Otherwise the top card must be one lower and of the same CardSuit. The pile at
            // selectColumn-7 is skipped as the source.
            theOldestCard = SelectedCardsList[SelectedCardsList.Count - 1];
            for (int i = 0; i < CollectionCardsTotalList.Count; i++)
            {
                DealCardsMoveInAllowState[i + 7] = false;
                if (i == selectColumn - 7)
                    continue;
                if (CollectionCardsTotalList[i].Count <= 0)
                {
                    if (theOldestCard.CardNumber == 1)
                    {
                        DealCardsMoveInAllowState[i + 7] = true;
                    }
                }
                else
                {
                    var index = CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardNumber;
                    var suit = CollectionCardsTotalList[i][CollectionCardsTotalList[i].Count - 1].CardSuit;

                    if (index == theOldestCard.CardNumber - 1 && theOldestCard.CardSuit == suit)
                    {
                        DealCardsMoveInAllowState[i + 7] = true;
                    }
                }
            }
        }

        private void OnPlayerRelease(PokerCard thispokercard)
        {
            // Passing Position.UnKnow as the target makes the other overload find the destination
            // from where the cards were dropped.
            OnPlayerRelease(thispokercard.CardColumn, (int)Position.UnKnow, true);
        }

        private void OnPlayerRelease(int cardColumn, int toColumn, bool reselect, bool cantmovecancelselect = false, bool click = false)
        {
            //没有选中任何一张牌
            if (SelectedCardsList.Count < 1)
            {
                return;
            }

            var selectColumn = SelectedCardsList[0].CardColumn;
            if (maskForSelect.enabled)
            {
                maskForSelect.enabled = false;
            }

            var dragOrClickClick = SelectedCardsList[0].DragOrNot;

            // A click, not a drag, released on its own column is handed to
            // AutoMoveToAvailablePlace, and nothing else here runs.
            if (!dragOrClickClick && selectColumn == cardColumn)
            {
                AutoMoveToAvailablePlace(cardColumn, toColumn, reselect, false, false);
                return;
            }

            for (int i = 0; i < SelectedCardsList.Count; i++)
            {
                // Records each card's current local position as both its current and its target
                // position before any move logic runs.
                SelectedCardsList[i].CurentPosition = SelectedCardsList[i].mTransform.localPosition;
                SelectedCardsList[i].TargetPosition = SelectedCardsList[i].CurentPosition;
            }

            bool CardMoveSuccess = false;
            var setAllocate = toColumn;
            var YPos = 0;
            var XPos = 0;
            // Only an unknown target is resolved from the drop position. A known toColumn is used
            // directly below.
            if (toColumn == (int)Position.UnKnow)
            {

                XPos = (int)SelectedCardTransform.localPosition.x;
                YPos = (int)SelectedCardTransform.localPosition.y;
                var closestColumn = -1;
                float offset = 9999;

                if (DeviceChange.orientation <= 2)
                {
                    // In this layout a drop above checkCollectAreaY searches the collection piles
                    // 7-10, and any other drop searches the play columns 0-6. Only targets flagged
                    // in DealCardsMoveInAllowState count, and the one nearest in x wins.
                    int startColumn = YPos > checkCollectAreaY ? 7 : 0;
                    int endColumn = YPos > checkCollectAreaY ? 11 : 7;
                    for (int j = startColumn;
                        j < endColumn;
                        j++)
                    {
                        if (j == selectColumn)
                            continue;

                        if (!DealCardsMoveInAllowState[j])
                            continue;


                        float distance = Mathf.Abs(XPos - (dealCardsPosition.x + dealcardAreaIntervalX * j));
                        if (distance < offset)
                        {
                            closestColumn = j;
                            offset = distance;
                        }
                    }
                    if (closestColumn == -1)
                    {
                        // With no allowed target, a column is derived from x. Example: if
                        // firstEndPos.x is -300, the interval is 100 and x is 50, then
                        // (50+300)/100 gives 3. Above the line, values over 3 become 20.
                        setAllocate = (int)((SelectedCardTransform.localPosition.x + Mathf.Abs(firstEndPos.x)) / dealcardAreaIntervalX);
                        if (YPos > checkCollectAreaY && setAllocate > 3)
                            setAllocate = 20;
                    }
                    else
                    {
                        // A collection target is converted to its slot 0-3 to get its x. The
                        // nearest target is kept only if that x lies within 60 units of the first
                        // selected card's x, that is 30 on each side.
                        var closestAllocate = closestColumn > 6 ? closestColumn - 7 : closestColumn;
                        var closestX = dealCardsPosition.x + dealcardAreaIntervalX * closestAllocate;
                        if (closestX >= SelectedCardsList[0].mTransform.localPosition.x)
                        {
                            if (closestX - 30f <= SelectedCardsList[0].mTransform.localPosition.x + 30f)
                            {
                                setAllocate = closestColumn;
                                goto setOk;
                            }
                        }

                        if (closestX <= SelectedCardsList[0].mTransform.localPosition.x)
                        {
                            if (closestX + 30f >= SelectedCardsList[0].mTransform.localPosition.x - 30f)
                            {
                                setAllocate = closestColumn;
                                goto setOk;
                            }
                        }
                    }

                    setOk:

                    if (setAllocate == -99)
                    {
                        setAllocate = (int)((SelectedCardTransform.localPosition.x + Mathf.Abs(firstEndPos.x)) / dealcardAreaIntervalX);
                        if (YPos > checkCollectAreaY && setAllocate > 3)
                            setAllocate = 20;
                    }

                    // A derived slot 0-4 above the line is moved into the collection range by
                    // adding 7. Slot 4 becomes 11, which no branch below accepts.
                    if (setAllocate >= 0 && setAllocate <= 4)
                    {
                        if (YPos > checkCollectAreaY)
                        {
                            setAllocate += 7;
                        }
                    }
                }
                else
                {
                    int startColumn = 7;
                    int endColumn = 11;

                    // In other orientations, x <= -470 marks the collection area. There, piles are
                    // matched by y against their background, within 80 units (40 on each side).
                    if (XPos <= -470)
                    {
                        for (int j = startColumn;
                        j < endColumn;
                        j++)
                        {
                            if (j == selectColumn)
                                continue;

                            if (!DealCardsMoveInAllowState[j])
                                continue;


                            float distance = Mathf.Abs(YPos - cardCollectionbgground[j - 7].transform.localPosition.y);
                            if (distance < offset)
                            {
                                closestColumn = j;
                                offset = distance;
                            }
                        }

                        if (closestColumn == -1)
                        {
                            // No allowed pile near the drop gives 20, which falls to the
                            // return-to-column branch below.
                            setAllocate = 20;
                        }
                        else
                        {
                            var closestAllocate = closestColumn - 7;
                            var closestY = cardCollectionbgground[closestAllocate].transform.localPosition.y;
                            if (closestY >= SelectedCardsList[0].mTransform.localPosition.y)
                            {
                                if (closestY - 40f <= SelectedCardsList[0].mTransform.localPosition.y + 40f)
                                {
                                    setAllocate = closestColumn;
                                    goto setOk;
                                }
                            }

                            if (closestY <= SelectedCardsList[0].mTransform.localPosition.y)
                            {
                                if (closestY + 40f >= SelectedCardsList[0].mTransform.localPosition.y - 40f)
                                {
                                    setAllocate = closestColumn;
                                    goto setOk;
                                }
                            }
                        }
                        setOk:;
                    }
                    else
                    {
                        // Otherwise the play columns are matched by x against each
                        // dealcardbgground, with the same 40-unit margin.
                        startColumn = 0;
                        endColumn = 7;
                        for (int j = startColumn;
                        j < endColumn;
                        j++)
                        {
                            if (j == selectColumn)
                                continue;

                            if (!DealCardsMoveInAllowState[j])
                                continue;


                            float distance = Mathf.Abs(XPos - dealcardbgground[j].transform.localPosition.x);
                            if (distance < offset)
                            {
                                closestColumn = j;
                                offset = distance;
                            }
                        }
                        if (closestColumn == -1)
                        {
                            setAllocate = 20;
                        }
                        else
                        {
                            var closestAllocate = closestColumn;
                            var closestX = dealCardsPosition.x + dealcardAreaIntervalX * closestAllocate;
                            if (closestX >= SelectedCardsList[0].mTransform.localPosition.x)
                            {
                                if (closestX - 40f <= SelectedCardsList[0].mTransform.localPosition.x + 40f)
                                {
                                    setAllocate = closestColumn;
                                    goto setOk;
                                }
                            }

                            if (closestX <= SelectedCardsList[0].mTransform.localPosition.x)
                            {
                                if (closestX + 40f >= SelectedCardsList[0].mTransform.localPosition.x - 40f)
                                {
                                    setAllocate = closestColumn;
                                    goto setOk;
                                }
                            }
                        }

                        setOk:

                        if (setAllocate == -99)
                        {
                            // This fallback uses the x of the first play-column background in
                            // place of firstEndPos.
                            setAllocate = (int)((SelectedCardTransform.localPosition.x + Mathf.Abs(dealcardbgground[0].transform.localPosition.x)) / dealcardAreaIntervalX);
                            if (YPos > checkCollectAreaY && setAllocate > 3)
                                setAllocate = 20;
                        }
                    }
                }
            }

            if (setAllocate > -1 && setAllocate < 7)
            {
                // Dropping back on the source column just returns the cards. CardMoveSuccess stays
                // false there, so the error sound below still plays.
                if (selectColumn == setAllocate)
                {
                    BackToTheOriginalColumnByDoTween(false);
                }
                else
                {
                    CardMoveSuccess = CardsFromSelectedToPlayPool(setAllocate, click, !dragOrClickClick);
                }
                if (CardMoveSuccess)
                {
                    GameRoot.Instance.PlayOneShot("put");
                }
            }
            else if (setAllocate >= 7 && setAllocate <= 10)
            {
                // CheckIsWin runs after every attempt on a collection pile, whether or not the
                // move succeeded.
                CardMoveSuccess = CardsFromSelectedToCollections(setAllocate);
                CheckIsWin();
                if (CardMoveSuccess)
                {
                    PlayCollectionEffect(setAllocate - 7, true);
                    PlayCollectSound();
                }
            }
            else
            {
                // Any value outside 0-10, such as 20, returns the cards to their column.
                BackToTheOriginalColumnByDoTween(!dragOrClickClick);
            }

            if (CardMoveSuccess)
            {
                // After a successful move from the open cards, the open list is laid out again.
                if (cardColumn == (int)Position.OpenCards)
                {
                    RefreshOpenListToResetSite();
                }
            }
            else
            {
                GameRoot.Instance.PlayOneShot("error");
            }

            if (SelectedCardsList.Count > 0)
            {
                // The selection is always emptied here, so the next touch starts with nothing
                // selected.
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

            //移动成功
            if (CardMoveSuccess && washedCardsList.Count <= 0)
            {
                // haveCanMoveCards is reset before OperateHint runs, so only a true value set
                // during that call counts as a possible move. With washedCardsList empty and no
                // move left, the game is lost.
                haveCanMoveCards = false;
                OperateHint();
                if (!haveCanMoveCards)
                {
                    Lose();
                }
                else
                {
                    CheckCanAutoCollect();
                }
            }

            // Undo is enabled once StepActions holds at least one entry.
            if (StepActions.Count > 0 && !btnPopStep.interactable)
            {
                btnPopStep.interactable = true;
                btnPopStepText.color = Color.white;
            }
        }
    }
}
