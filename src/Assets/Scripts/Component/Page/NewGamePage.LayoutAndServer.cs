/*
 * Drives the game page's board layout, its per-frame game loop and its traffic with remote
 * services. The background sprite is chosen from the saved background value. Board elements are
 * mirrored for left-hand play, and every card is then snapped back onto the moved slots. Each
 * frame advances dealing, the play clock, automatic collection and the timed hint playback, in
 * that order. The rest fetches the remote config with a cached fallback, posts winning-deal
 * solutions as JSON, and switches the page between normal play and solution replay, using the
 * shared GameData, CommonSetting and ServerConfig singletons.
 */
using Assets.Scripts.Component;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using DG.Tweening;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        /// <summary>
        /// Passes the current card-back and background indices through PlayerData's update methods
        /// and writes the returned values back into CommonSetting. Whether a value changes is
        /// decided inside PlayerData.
        /// </summary>
        void CheckUpdateBgAndCardback()
        {
            Data.CommonSetting.Instance.CardBack = Data.PlayerData.Instance.UpdateCardbackIndex(Data.CommonSetting.Instance.CardBack);
            Data.CommonSetting.Instance.Background = Data.PlayerData.Instance.UpdateBackgroundIndex(Data.CommonSetting.Instance.Background);
        }

        /// <summary>
        /// The background value falls into three ranges. Values of 1000 or more are themes with id
        /// value % 1000; for example, 1005 gives theme 5. Values below BackgroundColor.Length tint
        /// one shared sprite with that color. Any other value loads a named sprite, with "_h" added
        /// in orientations 3 and up; for example, 12 in orientation 3 loads
        /// "Textures/GameScreen/background_12_h".
        /// </summary>
        public void RefreshBackground()
        {
            if (Data.CommonSetting.Instance.Background >= 1000)
            {
                // When the theme is already loaded, the coroutine's while check fails before its
                // first yield. StartCoroutine therefore assigns the sprite in this same call.
                if (WorldmapManager.Instance.CheckThemeResource(Data.CommonSetting.Instance.Background % 1000))
                {
                    StartCoroutine(DelayLoadBackground());
                }
                else
                {
                    // Without loaded theme resources, this tries a locally stored image, passing
                    // whether the device is in an orientation below 3. If nothing is stored, it
                    // falls back to waiting for the theme.
                    var bgsprite = LocalFileHelper.LoadImage(DeviceChange.orientation < 3);
                    if (bgsprite != null)
                    {
                        GameBg.sprite = bgsprite;
                        // Resets the tint so a color left over from a color-range background does
                        // not shade the image.
                        GameBg.color = Color.white;
                    }
                    else
                    {
                        StartCoroutine(DelayLoadBackground());
                    }
                }
            }
            else if (Data.CommonSetting.Instance.Background < Data.GameConfig.BackgroundColor.Length)
            {
                // string.Format with no arguments just returns the path. Every color-range
                // background shares background_0 and differs only by GameBg.color.
                GameBg.sprite = Resources.Load<Sprite>(string.Format("Textures/GameScreen/background_0"));
                GameBg.color = Data.GameConfig.BackgroundColor[Data.CommonSetting.Instance.Background];
            }
            else
            {
                string spriteName = string.Format("background_{0}", Data.CommonSetting.Instance.Background);
                if (DeviceChange.orientation >= 3)
                {
                    spriteName += "_h";
                }
                GameBg.sprite = Resources.Load<Sprite>(string.Format("Textures/GameScreen/{0}",spriteName));
                GameBg.color = Color.white;
            }
        }

        /// <summary>
        /// Polls once per frame with no timeout until the theme's resources exist. The theme id is
        /// read once at the start, so a background change during the wait still applies the old
        /// theme. Orientation is read only after the wait, so the horizontal or vertical sprite
        /// matches the device at the moment of assignment.
        /// </summary>
        public IEnumerator DelayLoadBackground()
        {
            var themeId = Data.CommonSetting.Instance.Background % 1000;
            while (!WorldmapManager.Instance.CheckThemeResource(themeId))
            {
                yield return null;
            }
            if (DeviceChange.orientation >= 3)
            {
                GameBg.sprite = WorldmapManager.Instance.BgHSpritDict[themeId];
            }
            else
            {
                GameBg.sprite = WorldmapManager.Instance.BgVSpritDict[themeId];
            }
            GameBg.color = Color.white;
        }

        #region LH
        /// <summary>
        /// The order matters: slots and buttons are mirrored first, and cards are then snapped to
        /// positions derived from the mirrored slots.
        /// </summary>
        public void RefreshLeftHand()
        {
            RefreshLeftHandButRefreshOtherPos();
            RefreshPositionAfterLhOrDeviceChange();
        }

        /// <summary>
        /// Every listed element has its local x multiplied by -1. This is a flip, not a set, so
        /// calling it twice restores the original layout; for example, x 150 becomes -150 and then
        /// 150 again. Callers must call it exactly once per left-hand toggle.
        /// </summary>
        private void RefreshLeftHandButRefreshOtherPos()
        {
            int tmp = -1;
            if (Data.PlayerData.Instance.GameOrientation <= 2)
            {
                // In orientations up to 2, every collection slot also takes slot 0's y, which puts
                // them on one row. In the other branch each slot keeps its own y.
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    cardCollectionbgground[i].transform.localPosition = new Vector3(tmp * cardCollectionbgground[i].transform.localPosition.x, cardCollectionbgground[0].transform.localPosition.y, 0.0f);
                }
            }
            else
            {
                for (int i = 0; i < cardCollectionbgground.Length; i++)
                {
                    cardCollectionbgground[i].transform.localPosition = new Vector3(tmp * cardCollectionbgground[i].transform.localPosition.x, cardCollectionbgground[i].transform.localPosition.y);
                }
            }

            btnResetBackCards.transform.localPosition = new Vector3(tmp * btnResetBackCards.transform.localPosition.x, btnResetBackCards.transform.localPosition.y, 0.0f);

            OpenListAreaTransform.localPosition = new Vector3(tmp * OpenListAreaTransform.localPosition.x, OpenListAreaTransform.localPosition.y, 0.0f);

            unenableSpritebg.transform.localPosition = new Vector3(tmp * unenableSpritebg.transform.localPosition.x, unenableSpritebg.transform.localPosition.y, 0.0f);

            btnPopStep.transform.localPosition = new Vector3(tmp * btnPopStep.transform.localPosition.x, btnPopStep.transform.localPosition.y, 0.0f);

            btnHint.localPosition = new Vector3(tmp * btnHint.localPosition.x, btnHint.localPosition.y, 0.0f);

            btnStartGame.localPosition = new Vector3(tmp * btnStartGame.localPosition.x, btnStartGame.localPosition.y, 0.0f);

            btnSetting.localPosition = new Vector3(tmp * btnSetting.localPosition.x, btnSetting.localPosition.y, 0.0f);

            btnDaily.localPosition = new Vector3(tmp * btnDaily.localPosition.x, btnDaily.localPosition.y, 0.0f);
        }

        /// <summary>
        /// Rebuilds every card position from the current slot transforms after a mirror or an
        /// orientation change. Each card's running tweens are completed first, so a tween still in
        /// flight cannot later move the card off its new spot. CurentPosition is updated alongside
        /// localPosition so later moves start from the snapped place.
        /// </summary>
        private void RefreshPositionAfterLhOrDeviceChange()
        {
            RefreshCollectPosition();

            // dealCardsPosition is refreshed from the first tableau slot so later use of it
            // follows the mirrored layout.
            dealCardsPosition = dealcardbgground[0].transform.localPosition;

            for (int i = 0; i < CollectionCardsTotalList.Count; i++)
            {
                for (int j = 0; j < CollectionCardsTotalList[i].Count; j++)
                {
                    CollectionCardsTotalList[i][j].mTransform.DOComplete(true);
                    CollectionCardsTotalList[i][j].mTransform.localPosition = EndPositionGet(i);
                    CollectionCardsTotalList[i][j].CurentPosition = CollectionCardsTotalList[i][j].mTransform.localPosition;
                }
            }

            // The open pile shows at most three positions. All cards except the top two sit at the
            // left slot, the second from top at the center, and the top card at the right. With 5
            // cards, indices 0 to 2 go left, 3 goes center and 4 goes right.
            if (OpenCardsList.Count >= 3)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].mTransform.DOComplete(true);
                    if (i <= OpenCardsList.Count - 3)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0.0f, 0.0f);
                    }
                    else if (i == OpenCardsList.Count - 2)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos;
                    }
                    else if (i == OpenCardsList.Count - 1)
                    {
                        OpenCardsList[i].mTransform.localPosition = openCardPos + new Vector3(opencardAreaIntervalX, 0.0f, 0.0f);
                    }
                    OpenCardsList[i].CurentPosition = OpenCardsList[i].mTransform.localPosition;
                }
            }
            else if (OpenCardsList.Count == 2)
            {
                for (int i = 0; i < OpenCardsList.Count; i++)
                {
                    OpenCardsList[i].mTransform.DOComplete(true);
                    // With two cards, i - 1 gives offsets of -1 and 0 intervals: the lower card
                    // sits left and the top card sits at the center.
                    OpenCardsList[i].mTransform.localPosition = openCardPos + new Vector3(opencardAreaIntervalX * (i-1), 0.0f, 0.0f);
                    OpenCardsList[i].CurentPosition = OpenCardsList[i].mTransform.localPosition;
                }
            }
            else if (OpenCardsList.Count == 1)
            {
                OpenCardsList[0].mTransform.DOComplete(true);
                // A single open card sits in the left slot. This matches where the hint code
                // expects the next drawn card to land (left for 0, center for 1, right for 2 or
                // more).
                OpenCardsList[0].mTransform.localPosition = openCardPos - new Vector3(opencardAreaIntervalX, 0.0f, 0.0f);
                OpenCardsList[0].CurentPosition = OpenCardsList[0].mTransform.localPosition;
            }

            // All cards in washedCardsList are stacked on one point, initCardPos.
            for (int i = 0; i < washedCardsList.Count; i++)
            {
                washedCardsList[i].mTransform.DOComplete(true);
                washedCardsList[i].mTransform.localPosition = initCardPos;
                washedCardsList[i].CurentPosition = washedCardsList[i].mTransform.localPosition;
            }

            // Each non-empty tableau column is realigned by moving its first card onto the
            // column's slot. The remaining cards are shifted by the same offset, so their uneven
            // spacing is kept. Columns already in place and empty columns are skipped.
            // dealcardbgground must have at least as many entries as DealCardsTotalList.
            for (int i = 0; i < DealCardsTotalList.Count; i++)
            {
                if (DealCardsTotalList[i].Count <= 0)
                {
                    continue;
                }
                Vector3 v3dealTmp = dealcardbgground[i].transform.localPosition;
                if (DealCardsTotalList[i][0].mTransform.localPosition != v3dealTmp)
                {
                    // v3Sub is the slot-minus-card offset. For example, a first card at (-200,
                    // 300) with its slot at (200, 300) gives (400, 0), which is then added to
                    // every later card in the column.
                    Vector3 v3Sub = v3dealTmp - DealCardsTotalList[i][0].mTransform.localPosition;
                    DealCardsTotalList[i][0].mTransform.localPosition = v3dealTmp;
                    DealCardsTotalList[i][0].CurentPosition = DealCardsTotalList[i][0].mTransform.localPosition;
                    DealCardsTotalList[i][0].TargetPosition = DealCardsTotalList[i][0].CurentPosition;

                    for (int j = 1; j < DealCardsTotalList[i].Count; j++)
                    {
                        DealCardsTotalList[i][j].mTransform.localPosition += v3Sub;
                        DealCardsTotalList[i][j].CurentPosition = DealCardsTotalList[i][j].mTransform.localPosition;
                        DealCardsTotalList[i][j].TargetPosition = DealCardsTotalList[i][j].CurentPosition;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Moves the top and middle UI groups to fixed anchored positions, with no dependence on
        /// the current layout or orientation.
        /// </summary>
        public void RemoveAd()
        {
            TopUI.anchoredPosition = new Vector2(0, -60);
            MiddleUI.anchoredPosition = new Vector2(0, -640);
        }

        /// <summary>
        /// Forwards the saved banner preference, with a top placement, to the ad controller, which
        /// decides whether to load or show the banner.
        /// </summary>
        public void ShowBannerAdOrNot()
        {
            ADController.Init.LoadLevelCheck(Data.CommonSetting.Instance.ShowBanner, AdPosition.Top);
        }

        #region Update
        /// <summary>
        /// Unity calls Update once per frame while the component is enabled. All per-frame game
        /// logic lives in GameUpdate.
        /// </summary>
        protected void Update()
        {
            GameUpdate();
        }

        public void CalculateTime(float totalTime)
        {
            // The clock label's format comes entirely from GameHelper.CalculateTime.
            clockValueNumber.text = GameHelper.CalculateTime(totalTime, true);
        }

        /// <summary>
        /// Waits 0.5 seconds of scaled game time after dealing ends, then re-initialises and
        /// re-enables automatic screen rotation.
        /// </summary>
        public IEnumerator DealCardDelayRotate()
        {
            yield return new WaitForSeconds(0.5f);
            DeviceChange.InitAutoRotate();
            DeviceChange.ScreenAutoRotateSetting(true, false);
        }

		protected void GameUpdate()
        {
            // popStepTime only counts down here and goes negative without a floor. Any use of it
            // happens outside this method.
            popStepTime -= Time.deltaTime;

            // This check runs on every frame in which all 52 cards are in washedCardsList, not
            // just once. Each such frame clears initialCardsList and, after the first game, keeps
            // forcing the state to Start.
            if (washedCardsList.Count == 52)
            {
                initialCardsList.Clear();
                if (Data.PlayerData.Instance.NotFirstGame)
                    Data.GameData.Instance.state = Data.GameState.Start;
            }

            // Dealing advances only while no full-screen ad is visible and IsPlayAd is false;
            // OnAdFinish clears IsPlayAd. DealCards is called every frame during Start. Once
            // dealCardTime reaches zero or below, play begins, auto-rotate is re-armed after a
            // delay and the deal mask is turned off.
            if (Data.GameData.Instance.state == Data.GameState.Start && !ADController.Init.IsFullVisible && !IsPlayAd)
            {
                DealCards();
                if (dealCardTime > 0)
                {
                    dealCardTime -= Time.deltaTime;
                }
                else
                {
                    Data.GameData.Instance.state = Data.GameState.Playing;
                    StartCoroutine(DealCardDelayRotate());
                    if (maskForDealCard.enabled)
                    {
                        maskForDealCard.enabled = false;
                    }
                }
            }

            // The clock only accumulates while StartCalcTime is set, but the label and the
            // GameData copies are refreshed every Playing frame. playTotalTime truncates to whole
            // units; for example, 65.9 is stored as 65.
            if (Data.GameData.Instance.state == GameState.Playing)
            {
                if (Data.GameData.Instance.StartCalcTime)
                {
                    clockTime += Time.deltaTime;
                }
                CalculateTime(clockTime);
                Data.GameData.Instance.playTimeShow = clockValueNumber.text;
                Data.GameData.Instance.playTotalTime = (int)clockTime;
            }

            // Auto-collect runs as a delayed chain. Sources -1 and 0 to 6 are tried in turn, and
            // the loop stops at the first one whose CheckCollectCard adds a StepAction. A move is
            // detected only by StepActions growing. After a move, the chain re-arms for 0.08
            // seconds later and checks for a win. Otherwise the flag stays false and the chain
            // ends. Three collectable cards therefore take three ticks, about 0.24 seconds.
            if (tagForCheckCollection)
            {
                if (checkCollectionDelay > 0)
                {
                    checkCollectionDelay -= Time.deltaTime;
                }
                else
                {
                    tagForCheckCollection = false;
                    var tmpCount = StepActions.Count;
                    // The mask is enabled only for the duration of the checks and is turned back
                    // on below only if the chain continues.
                    maskForDealCard.enabled = true;
                    for(int i = -1; i< 7; i++)
                    {
                        CheckCollectCard(i);
                        if(StepActions.Count > tmpCount)
                        {
                            break;
                        }
                    }
                    maskForDealCard.enabled = false;
                    checkCollectionDelay = 0.08f;
                    if(StepActions.Count > tmpCount)
                    {
                        tagForCheckCollection = true;
                        maskForDealCard.enabled = true;
                        CheckIsWin();
                    }
                }
            }

#region hint
            //hint
            if (showHint)
            {
                // A new hint step starts every 1.25 seconds. The counter is advanced and the "n of
                // total" text is written before the bounds check. Once the last hint has shown,
                // the next tick clears the text and stops the hints.
                hintDelay -= Time.deltaTime;
                if (hintDelay < 0)
                {
                    hintDelay = 1.25f;

                    currentHint++;

                    HintDescText.text = Language.LanguageService.Instance.GetFromFile("UI", "Play.HintDesc", string.Empty,
                        currentHint + 1, HintObjList.Count);

                    if (currentHint < HintObjList.Count)
                    {
                        Vector3 v3pos = Vector3.zero;
                        // From -2 takes its card from the top of washedCardsList. To -1 shows that
                        // card moving to the open pile, and To -3 flashes the reset-back-cards
                        // effect.
                        if (HintObjList[currentHint].From == -2)
                        {
                            if (HintObjList[currentHint].To == -1)
                            {
                                // The target is the open-pile slot the drawn card would occupy,
                                // matching the open-pile layout: left when empty, center with one
                                // card, right with two or more.
                                if (OpenCardsList.Count == 0)
                                {
                                    v3pos = openCardPos - new Vector3(opencardAreaIntervalX, 0.0f, 0.0f); ;
                                }
                                else if (OpenCardsList.Count == 1)
                                {
                                    v3pos = openCardPos;
                                }
                                else if (OpenCardsList.Count >= 2)
                                {
                                    v3pos = openCardPos + new Vector3(opencardAreaIntervalX, 0.0f, 0.0f);
                                }

                                if (washedCardsList.Count > 0)
                                {
                                    // The hint card is a clone of the real top card, placed under
                                    // CheckStorageTransform at the original's local position and
                                    // animated to the target over 0.5 seconds. Only the clone
                                    // moves; game state is untouched.
                                    GameObject hintCard = GameObject.Instantiate(washedCardsList[(washedCardsList.Count - 1)].gameObject);
                                    PokerCard card = hintCard.GetComponent<PokerCard>();
                                    card.HintInit(CheckStorageTransform, washedCardsList[(washedCardsList.Count - 1)].mTransform.localPosition, Vector3.one);
                                    card.HintShow(v3pos, 0.5f);
                                }
                            }
                            else if (HintObjList[currentHint].To == -3)
                            {
                                // SetUpdate(true) makes both fades ignore Time.timeScale. The
                                // effect fades in over 0.5 seconds, then fades out over 0.25
                                // seconds starting after a 1 second delay.
                                resetBackCardsEffect.DOFade(1f, 0.5f).SetUpdate(true);
                                resetBackCardsEffect.DOFade(0, 0.25f).SetDelay(1f).SetUpdate(true);
                            }
                        }
                        else if (HintObjList[currentHint].From == -1)
                        {
                            if (OpenCardsList.Count > 0)
                            {
                                GameObject hintCard = GameObject.Instantiate(OpenCardsList[(OpenCardsList.Count - 1)].gameObject);
                                PokerCard card = hintCard.GetComponent<PokerCard>();
                                card.HintInit(CheckStorageTransform, OpenCardsList[(OpenCardsList.Count - 1)].mTransform.localPosition, Vector3.one);

                                // To values above 6 index the collection slots at To - 7; for
                                // example, To 9 uses cardCollectionbgground[2]. To values 0 to 6
                                // target a tableau column: its empty slot, or one
                                // dealcardAreaIntervalY below the column's last card.
                                if (HintObjList[currentHint].To > 6)
                                {
                                    v3pos = cardCollectionbgground[(HintObjList[currentHint].To - 7)].transform.localPosition;
                                }
                                else if (HintObjList[currentHint].To > -1 && HintObjList[currentHint].To < 7)
                                {
                                    if (DealCardsTotalList[HintObjList[currentHint].To].Count <= 0)
                                    {
                                        v3pos = dealcardbgground[HintObjList[currentHint].To].transform.localPosition;
                                    }
                                    else if (DealCardsTotalList[HintObjList[currentHint].To].Count > 0)
                                    {
                                        v3pos = DealCardsTotalList[HintObjList[currentHint].To][DealCardsTotalList[HintObjList[currentHint].To].Count - 1].mTransform.localPosition - new Vector3(0.0f, dealcardAreaIntervalY, 0.0f);
                                    }
                                }
                                card.HintShow(v3pos, 0.5f);
                            }
                        }
                        else if (HintObjList[currentHint].From > -1 && HintObjList[currentHint].From < 7)
                        {
                            if (HintObjList[currentHint].To > 6)
                            {
                                v3pos = cardCollectionbgground[(HintObjList[currentHint].To - 7)].transform.localPosition;
                            }
                            else if (HintObjList[currentHint].To > -1 && HintObjList[currentHint].To < 7)
                            {
                                if (DealCardsTotalList[HintObjList[currentHint].To].Count <= 0)
                                {
                                    v3pos = dealcardbgground[HintObjList[currentHint].To].transform.localPosition;
                                }
                                else if (DealCardsTotalList[HintObjList[currentHint].To].Count > 0)
                                {
                                    v3pos = DealCardsTotalList[HintObjList[currentHint].To][DealCardsTotalList[HintObjList[currentHint].To].Count - 1].mTransform.localPosition - new Vector3(0.0f, dealcardAreaIntervalY, 0.0f);
                                }
                            }

                            // With LastCard set, only the column's bottom card is cloned.
                            // Otherwise every face-up card is cloned. The first face-up clone
                            // becomes the parent, and later clones are nested under it so a single
                            // HintShow moves the whole run.
                            if (HintObjList[currentHint].LastCard)
                            {
                                GameObject hintCard = GameObject.Instantiate(DealCardsTotalList[HintObjList[currentHint].From][DealCardsTotalList[HintObjList[currentHint].From].Count - 1].gameObject);
                                PokerCard card = hintCard.GetComponent<PokerCard>();
                                card.HintInit(CheckStorageTransform, DealCardsTotalList[HintObjList[currentHint].From][DealCardsTotalList[HintObjList[currentHint].From].Count - 1].mTransform.localPosition, Vector3.one);
                                card.HintShow(v3pos, 0.5f);
                            }
                            else
                            {
                                PokerCard parentCard = null;
                                int tmp = 0;

                                for (int i = 0; i < DealCardsTotalList[HintObjList[currentHint].From].Count; i++)
                                {
                                    if (!DealCardsTotalList[HintObjList[currentHint].From][i].IsBack)
                                    {
                                        GameObject hintCard = GameObject.Instantiate(DealCardsTotalList[HintObjList[currentHint].From][i].gameObject);
                                        PokerCard card = hintCard.GetComponent<PokerCard>();
                                        if (parentCard != null)
                                        {
                                            // Child offsets use the fixed interval counted from
                                            // the parent's index. For example, face-up cards at 3,
                                            // 4 and 5 give tmp = 3, with offsets of -1 and -2
                                            // intervals.
                                            card.HintInit(parentCard.mTransform, new Vector3(0.0f, -dealcardAreaIntervalY * (i - tmp), 0.0f),Vector3.one, false);
                                        }
                                        else
                                        {
                                            card.HintInit(CheckStorageTransform, DealCardsTotalList[HintObjList[currentHint].From][i].mTransform.localPosition, Vector3.one);
                                        }

                                        if (parentCard == null)
                                        {
                                            parentCard = card;
                                            tmp = i;
                                        }
                                        else
                                        {
                                            // Only the nested clones get their cardEffect faded
                                            // in; the parent clone's effect is left as it is.
                                            card.cardEffect.DOFade(1f, 0.4f).SetUpdate(true);
                                        }
                                    }
                                }

                                if (parentCard != null)
                                {
                                    parentCard.HintShow(v3pos, 0.5f);
                                }
                            }
                        }
                    }
                    else
                    {
                        showHint = false;
                        HintDescText.text = string.Empty;
                    }
                }

                // Holding the primary mouse button, which a touch also reports in Unity by
                // default, cancels the hint. DOKill(true) completes the tweens before killing
                // them. The effect is then set to fully transparent white, (1,1,1,0).
                if (Input.GetMouseButton(0))
                {
                    showHint = false;
                    HintDescText.text = string.Empty;
                    var tmpHintCount = CheckStorageTransform.childCount;
                    if(resetBackCardsEffect.color.a > 0)
                    {
                        resetBackCardsEffect.DOKill(true);
                        resetBackCardsEffect.transform.DOKill(true);
                        resetBackCardsEffect.color = Color.white-new Color(0,0,0,1);
                    }
                    // childCount is cached before the loop. Destroy only takes effect at the end
                    // of the frame, so child indices stay valid while the loop runs.
                    for(int i=0;i<tmpHintCount;i++)
                    {
                        Transform tmpChild = CheckStorageTransform.GetChild(i);
                        if(tmpChild != null)
                        {
                            tmpChild.DOKill(true);
                            Destroy(tmpChild.gameObject);
                        }
                    }
                }
            }
#endregion
        }
#endregion

        public void RefreshSettingRedPoint()
        {
            Debug.Log("UncheckArchieve: "+ Data.PlayerData.Instance.UncheckArchieve);
            // The red point is shown exactly when UncheckArchieve is true and hidden otherwise.
            SettingRedPoint.SetActive(Data.PlayerData.Instance.UncheckArchieve);
        }

        public void ResetWashedAction()
        {
            // Only forwards to ResetOpenToBack.
            ResetOpenToBack();
        }

        /// <summary>
        /// show the notice at SettingButton
        /// </summary>
        public void ShowSettingNotice(bool show)
        {
            SettingNoticePoint.SetActive(show);
        }

        #region serverConfig
        public void TryGetServerConfig()
        {
            // The coroutine runs on this component, so it stops if the page object is deactivated
            // or destroyed.
            StartCoroutine(GetServerConfig());
        }
        //This local function is wrote for testing
        //if u want to use local config later -
        //jsut change this method become the online version
        public void GetServerConfigLocal()
        {
            // Reads the bundled Resources asset Data/config, which must exist. It applies the same
            // three settings as the online path, but it does not cache the text and does not catch
            // parse errors.
            TextAsset txtAss=Resources.Load<TextAsset>("Data/config");
            string str=txtAss.text;
            Debug.Log(str);
            var serverConfigData =
               (ServerConfigData)Assets.Game.Util.SerializerHelper.Deserialize(typeof(ServerConfigData), str);
            ServerConfig.Instance.NoAdGameTime = serverConfigData.NoAdGameTime;
            ServerConfig.Instance.Sync = true;
            WorldmapManager.Instance.InitTaskItems(serverConfigData.ServerTasks.TaskItem);
        }

        public IEnumerator GetServerConfig()
        {
            // A random value from 0 to 999 (the upper bound is exclusive) is appended as a query
            // parameter so intermediate caches are less likely to return a stale copy.
            string url = "https://config.cardgame.example/config/android/config?nocache=" + UnityEngine.Random.Range(0, 1000);
            using (WWW www = new WWW(url))
            {
                yield return www;
                // On success, a non-empty body is parsed and applied. A parse failure sets Sync
                // false and rethrows, which ends the coroutine. An empty body sets Sync false and
                // does not fall back to the cache.
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    if (!string.IsNullOrEmpty(www.text))
                    {
                        var responseValue = www.text;
                        try
                        {
                            var serverConfigData =
                                (ServerConfigData)Assets.Game.Util.SerializerHelper.Deserialize(typeof(ServerConfigData),
                                    responseValue);
                            // Saved only once it parses, so a bad payload keeps the cached config.
                            LocalFileHelper.SaveConfig("config_v2", www.text);
                            // NoAdGameTime is applied, Sync is marked true, and the task items are
                            // handed to WorldmapManager. The other two paths repeat these same
                            // three steps.
                            ServerConfig.Instance.NoAdGameTime = serverConfigData.NoAdGameTime;
                            ServerConfig.Instance.Sync = true;
                            WorldmapManager.Instance.InitTaskItems(serverConfigData.ServerTasks.TaskItem);
                        }
                        catch (Exception e)
                        {
                            Debug.Log("Deserialize serverConfigData error: " + e.Message);
                            ServerConfig.Instance.Sync = false;
                            throw;
                        }
                    }
                    else
                    {
                        ServerConfig.Instance.Sync = false;
                    }
                }
                else
                {
                    // On a download error, the last successfully parsed copy saved under
                    // "config_v2" is used. If no copy exists, ServerConfig is left unchanged,
                    // including Sync.
                    Debug.LogWarning("download config ERROR: " + www.error);
                    var configData = LocalFileHelper.LoadConfig("config_v2");
                    if (!string.IsNullOrEmpty(configData))
                    {
                        try
                        {
                            var serverConfigData =
                                (ServerConfigData)Assets.Game.Util.SerializerHelper.Deserialize(typeof(ServerConfigData),
                                    configData);
                            ServerConfig.Instance.NoAdGameTime = serverConfigData.NoAdGameTime;
                            ServerConfig.Instance.Sync = true;
                            WorldmapManager.Instance.InitTaskItems(serverConfigData.ServerTasks.TaskItem);
                        }
                        catch (Exception e)
                        {
                            Debug.Log("Deserialize Local ConfigData error: " + e.Message);
                            ServerConfig.Instance.Sync = false;
                            throw;
                        }
                    }
                }
            }
        }

        public void UploadSolutionData()
        {
            // Uploads are skipped for deal numbers below 1000 and for games whose draw mode was
            // changed. WinningDealNumber must be a numeric string, since int.Parse throws
            // otherwise; for example, "1234" passes and "999" returns here.
            if (int.Parse(Data.GameData.Instance.WinningDealNumber) < 1000 || (Data.GameData.Instance.ChangeDrawMode))
                return;

            // The type is 3 for draw-three uploads and 1 otherwise. The solution string is built
            // from the full StepActions history of the page instance.
            WinningDealSolutionData data = new WinningDealSolutionData()
            {
                type = Data.GameData.Instance.UpLoadDraw3 ? 3 : 1,
                name = Data.GameData.Instance.WinningDealNumber,
                step = Data.GameData.Instance.steps,
                time = Data.GameData.Instance.playTotalTime,
                solution = Data.ServerHelper.CreateSolutionString(Instance.StepActions)
            };

            // JsonUtility serialises the object's serialisable fields into the body sent to the
            // update endpoint.
            var solutionInfo = JsonUtility.ToJson(data);

            Debug.Log("Upload Win Deal Solution: " + solutionInfo);

            StartCoroutine(HttpReportSolutionData(solutionInfo));
        }

        public void UploadNewWinDealData(string gameString)
        {
            // Unlike UploadSolutionData, there is no deal-number threshold here; the game string
            // identifies the deal instead.
            if (Data.GameData.Instance.ChangeDrawMode)
                return;
            
            NewWinDealData data = new NewWinDealData()
            {
                game = gameString,
                type = Data.GameData.Instance.UpLoadDraw3 ? 3 : 1,
                step = Data.GameData.Instance.steps,
                time = Data.GameData.Instance.playTotalTime,
                solution = Data.ServerHelper.CreateSolutionString(Instance.StepActions)
            };

            var solutionInfo = JsonUtility.ToJson(data);

            StartCoroutine(HttpReportNewWinDeal(solutionInfo));
        }

        /// <summary>
        /// Sends the JSON as a raw UTF-8 POST body and waits for completion. isError only covers
        /// transport-level failures. Only a 200 response records the analytics event; any other
        /// status is neither logged nor tracked.
        /// </summary>
        public IEnumerator HttpReportSolutionData(string data)
        {
            string url = "http://deals.cardgame.example:8090/update";

            using (UnityWebRequest www = new UnityWebRequest(url, "post"))
            {
                byte[] postBytes = Encoding.UTF8.GetBytes(data);
                www.uploadHandler = new UploadHandlerRaw(postBytes);
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");

                yield return www.Send();

                if (www.isError)
                {
                    Debug.Log("Report Solution ERROR: " + www.error);
                }
                else
                {
                    if (www.responseCode == 200)
                    {
                        AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.UpdateWinDeal);
                    }
                }
            }
        }

        //new winning deal upload
        public IEnumerator HttpReportNewWinDeal(string data)
        {
            Debug.Log("Upload New Win Deal: " + data);
            // Same request shape as HttpReportSolutionData, but sent to the save endpoint and
            // recording the SaveWinDeal event on a 200 response.
            string url = "http://deals.cardgame.example:8090/save";

            using (UnityWebRequest www = new UnityWebRequest(url, "post"))
            {
                byte[] postBytes = Encoding.UTF8.GetBytes(data);
                www.uploadHandler = new UploadHandlerRaw(postBytes);
                www.downloadHandler = new DownloadHandlerBuffer();
                www.SetRequestHeader("Content-Type", "application/json");

                yield return www.Send();

                if (www.isError)
                {
                    Debug.Log("Report New Win Deal ERROR: " + www.error);
                }
                else
                {
                    if (www.responseCode == 200)
                    {
                        AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SaveWinDeal);
                    }
                }
            }
        }

        public void SetSolutionData(WinDealWithSolution winDeal)
        {
            // An empty solution leaves the previous values in place. ClearReplayStatus must
            // therefore run first, or an older deal's solution can carry over.
            if (!string.IsNullOrEmpty(winDeal.solution))
            {
                Data.GameData.Instance.WinDealSolution = winDeal.solution;
                Data.GameData.Instance.WinDealSolutionStep = winDeal.step;
                Data.GameData.Instance.WinDealSolutionTime = winDeal.time;

                Debug.Log("SetSolutionData: " + Data.GameData.Instance.WinDealSolution);
            }
        }

        //Before the games start, clear replay status here
        public void ClearReplayStatus()
        {
            Debug.Log("Clean Solution Data");
            //Clear the previous solution content
            Data.GameData.Instance.WinDealSolution = string.Empty;
            // Emptying the solution is what makes CheckWinDealSolution hide the replay button.
            Data.GameData.Instance.WinDealSolutionStep = 0;
            Data.GameData.Instance.WinDealSolutionTime = 0;
        }

        //After the games start, check if this game has the solution replay
        public bool CheckWinDealSolution()
        {
            Debug.Log(string.Format("Check WinDeal Solution: {0} | ChangeDrawMode: {1}",
                          Data.GameData.Instance.WinDealSolution, Data.GameData.Instance.ChangeDrawMode));

            // The replay button is shown only when a solution is stored and the draw mode was not
            // changed. The return value always matches the button's new visibility.
            if (!string.IsNullOrEmpty(Data.GameData.Instance.WinDealSolution) &&
                !Data.GameData.Instance.ChangeDrawMode)
            {
                btnWinDealReplay.gameObject.SetActive(true);
                return true;
            }
            else
            {
                btnWinDealReplay.gameObject.SetActive(false);
                return false;
            }
        }

        public void ShowReplayPageTitle()
        {
            Debug.Log(string.Format("#-{0} {1}", Data.GameData.Instance.WinningDealNumber,
                Language.LanguageService.Instance.GetFromFile("UI", "Replay.ShowPageTitle", "Solution Show")));

            // The title has the form "#-" followed by the deal number, a space and the localised
            // text; for example, deal 1234 gives "#-1234 " followed by that text. The same string
            // is built twice, once for the log and once for the label.
            ShowTitle.text = string.Format("#-{0} {1}", Data.GameData.Instance.WinningDealNumber,
                Language.LanguageService.Instance.GetFromFile("UI", "Replay.ShowPageTitle", "Solution Show"));
        }

        public void ClickShowReplayPanel()
        {
            // Card mode 3 records the draw-three click event; every other mode records the
            // draw-one event.
            if (Data.GameData.Instance.cardMode == 3)
            {
                AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SolutionShowClick_3);
            }
            else
            {
                AppsFlyerScript.Init.TrackGameEvent(GameTrackEvents.SolutionShowClick_1);
            }

            // The replay panel is created under UIParent. The as-cast yields null if the loaded
            // object is not a GameObject, which the check below guards against.
            GameObject replayPanelPrefab = Instantiate(Resources.Load("Prefabs/ShowReplayPanel"), NewGamePage.Instance.UIParent) as GameObject;

            if (replayPanelPrefab != null)
            {
                replayPanelPrefab.GetComponent<ShowReplayPanel>().InitShowReplay();
            }
        }

        public void ShowReplay(bool show)
        {
            // Normal play UI and replay UI are toggled as opposites, and the title is refreshed
            // only when entering replay.
            BottomUI.gameObject.SetActive(!show);
            NormalTopInfo.gameObject.SetActive(!show);
            ReplayTopInfo.gameObject.SetActive(show);

            if (show)
                ShowReplayPageTitle();
        }

        #endregion

        #region Vungle Control

        public void CheckSaveBackgroundImage()
        {
            // Only theme backgrounds (1000 or more) with loaded resources are stored, as a
            // horizontal and vertical pair. This is the only place here that writes images through
            // LocalFileHelper, which RefreshBackground reads back when the theme is not loaded.
            if (Data.CommonSetting.Instance.Background >= 1000)
            {
                int themeId = Data.CommonSetting.Instance.Background % 1000;
                if (WorldmapManager.Instance.CheckThemeResource(themeId))
                {
                    Sprite bgH = WorldmapManager.Instance.BgHSpritDict[themeId];
                    Sprite bgV = WorldmapManager.Instance.BgVSpritDict[themeId];

                    LocalFileHelper.SaveImage(bgH, bgV);
                }
            }
        }

        //after the ad play end, here will execute and initialize the delegate
        public void OnAdFinish()
        {
            // Clearing IsPlayAd lets GameUpdate resume dealing. Nulling the callback prevents this
            // handler from running again for a later ad.
            IsPlayAd = false;
            VungleHelper.Instance.OnAdFinishAction = null;
        }

        //show the fireworks effect
        public void ShowFireworkEff()
        {
            // The effect runs as a coroutine on this component, so it stops if the page object is
            // deactivated.
            StartCoroutine(DelayShowFireworkEff());
        }

		#endregion
	}
}
