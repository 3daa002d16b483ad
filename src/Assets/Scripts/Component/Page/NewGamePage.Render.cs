/*
 * Renders parts of the new-game page. A coroutine places, shows and later hides the firework
 * effect. Two toggles control the main canvas alpha and a click-catching mask, which holds a
 * multicast callback that ClickMainCanvasMask invokes and hiding discards. The card routines
 * decide which cards in the washed and open piles draw, so that only the top ones stay visible
 * after the piles change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Element;
using System.Collections.Generic;
using Language;
using DG.Tweening;

namespace Assets.Scripts.Component.Page
{
    public partial class NewGamePage : MonoBehaviour
    {
        IEnumerator DelayShowFireworkEff()
        {
            yield return new WaitForSeconds(0.2f);
            // Orientation values up to 2 place the effect at y 400; larger values place it lower,
            // at y 150.
            if(DeviceChange.orientation <= 2)
            {
                FireworkParitice.transform.localPosition = new Vector3(0, 400f, 0);
            }
            else
            {
                FireworkParitice.transform.localPosition = new Vector3(0, 150f, 0);
            }
            FireworkParitice.SetActive(true);
            // Timeline from the coroutine's start: the effect appears at 0.2 s, the sound plays at
            // 0.9 s and the effect is hidden at 6.9 s.
            yield return new WaitForSeconds(0.7f);
            GameRoot.Instance.PlayOneShot("fireboom");
            yield return new WaitForSeconds(6f);
            FireworkParitice.SetActive(false);
        }

        public void RenderMainCanvas(bool show)
        {
            // Only alpha changes; the group's interactable and blocksRaycasts settings are left as
            // they are.
            canvasGroup.alpha = show ? 1 : 0;
        }

        public void ClickMainCanvasMask()
        {
            if (MainCanvasMaskAction != null)
                MainCanvasMaskAction();
        }

        public void ShowMainCanvasMask(bool show, Action action = null)
        {
            maskForMainCanvas.enabled = show;
            if (show && action != null)
            {
                // Actions are added with +=, so several shows with actions stack and all run on
                // one click until the mask is hidden, which sets the delegate to null.
                MainCanvasMaskAction += action;
            }
            if (!show)
                MainCanvasMaskAction = null;
        }

        //check the deck of card in field render or not.
        //last element of the washed list and last 3 elements of the open list render, others do not.
        public void CheckDeckCardRender()
        {
            for (int i = 0; i < washedCardsList.Count; i++)
            {
                if (i == washedCardsList.Count - 1)
                    washedCardsList[i].RenderCard(true);
                else
                    washedCardsList[i].RenderCard(false);
            }
            for (int i = 0; i < OpenCardsList.Count; i++)
            {
                // With 5 open cards, indices 2, 3 and 4 render; with fewer than 3 cards Count - 3
                // is negative, so every card renders.
                if (i >= OpenCardsList.Count - 3)
                    OpenCardsList[i].RenderCard(true);
                else
                    OpenCardsList[i].RenderCard(false);
            }
        }

        //check the open deck card render or not.
        //last 3 element of list render and others do not.
        public void CheckOpenDeckCardRender()
        {
            for (int i = 0; i < OpenCardsList.Count; i++)
            {
                if (i >= OpenCardsList.Count - 3)
                    OpenCardsList[i].RenderCard(true);
                else
                    OpenCardsList[i].RenderCard(false);
            }
        }

        public IEnumerator DelaySetCardRender(bool show, float time, PokerCard card)
        {
            yield return new WaitForSeconds(time);

            card.RenderCard(show);

            // The top washed card is drawn again whatever `show` did to the given card; on an
            // empty washed list nothing more happens.
            if (washedCardsList.Count > 0)
                washedCardsList[washedCardsList.Count - 1].RenderCard(true);
        }
    }
}
