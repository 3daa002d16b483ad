/*
 * Drives the purchase, rating, sharing, more-games, back-button and ad flows through Game.Run
 * command scripts and checks the resulting records, panels, opened links and ad counters. Buy is
 * the shared script that reaches the purchase button, and the store grants a purchase only while
 * Store.PayForTests(true) is in effect. OpenedUrls records links only while its own commands run.
 * The first test checks query escaping and list joining directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Solitaire.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void QueryValuesAreEscapedAndListsJoinWithTheWholeSeparator()
        {
            // Each reserved character is percent-encoded, so a&b=c+# turns into a%26b%3Dc%2B%23
            // and the value cannot split or end the query; a space becomes %20, not a plus sign.
            Assert.Equal("q=a%26b%3Dc%2B%23", new TrackingParameter("q", "a&b=c+#").ToString());
            Assert.EndsWith("?q=a%20b%26c", Http.CreateUrl("http://deals.example/get", new Dictionary<string, string> { { "q", "a b&c" } }));
            // With "--" the two items join as a--b, so the whole separator string goes between
            // items.
            Assert.Equal("a--b", new List<string> { "a", "b" }.ListIntToString("--"));
        }

        /// <summary>
        /// Opens settings, presses settings button 15 and taps buy in the confirmation panel; the
        /// waits let each panel appear before the next step.
        /// </summary>
        static void Buy() => Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", "call SettingPanelIOS(Clone) SettingPanel.OnClick 15", "wait 0.5",
            "tap Setting_ComfirmIAP(Clone)/btnBuy", "wait 0.5");

        [Fact]
        public void TheStoreRefusesThePurchaseAndNothingIsGranted()
        {
            Game.NewDataFolder();
            Game.Start();

            Buy();

            Assert.False(PlayerData.Instance.RemvoeAd);
            Assert.True(ComfirmPurchasePanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void APaidSubscriptionRemovesTheAdsUntilItExpires()
        {
            Game.NewDataFolder();
            Game.Start();
            Store.PayForTests(true);
            // The finally turns paying off again, so a failing step cannot leave later tests
            // buying successfully.
            try { Buy(); }
            finally { Store.PayForTests(false); }

            Assert.True(PlayerData.Instance.RemvoeAd);
            Assert.InRange(PlayerData.Instance.AdExpirationDate, DateTime.UtcNow.AddDays(27), DateTime.UtcNow.AddDays(32));
            Assert.False(CommonSetting.Instance.ShowBanner);
            Assert.Contains("Thank you! The ads are removed.", UnityEngine.Object.FindObjectsOfType<AlertPanel>().Select(a => a.TitleText.text));
            // Compared with == rather than Assert.Null because a destroyed Unity object equals
            // null only through Unity's overloaded operator.
            Assert.True(ComfirmPurchasePanel.Instance == null);

            // Moving the expiry a minute into the past and then pausing and resuming makes the app
            // check it again, which clears RemvoeAd.
            PlayerData.Instance.AdExpirationDate = DateTime.UtcNow.AddMinutes(-1);
            Game.Run("pause", "resume", "wait 0.5");
            Assert.False(PlayerData.Instance.RemvoeAd);
        }
    
        /// <summary>
        /// Removing opened.Add matches the added delegate because both name the same list and
        /// method; the finally keeps the handler from leaking into later tests.
        /// </summary>
        static List<string> OpenedUrls(params string[] commands)
        {
            var opened = new List<string>();
            Application.UrlOpened += opened.Add;
            try { Game.Run(commands); }
            finally { Application.UrlOpened -= opened.Add; }
            return opened;
        }

        [Fact]
        public void RateUsOpensTheStoreAndIsRememberedAndWorseWritesToSupport()
        {
            Game.NewDataFolder();
            Game.Start();
            // Closes the new-player guide before opening settings; settings button 10 opens the
            // rating panel.
            Game.Run("call NewPlayerGuide(Clone) NewPlayerGuidePanel.OnClick 0", "wait 1", "call Main NewGamePage.OnSettingRelease", "wait 1",
                "call SettingPanelIOS(Clone) SettingPanel.OnClick 10", "wait 2");

            var rate = OpenedUrls("tap RateUsPanel(Clone)/Panel/btnRate", "wait 1");
            Assert.Equal(new[] { "market://details?id=com.solitaire.game" }, rate);
            Assert.True(CommonSetting.Instance.IsRated);

            Game.Run("call SettingPanelIOS(Clone) SettingPanel.OnClick 10", "wait 2");
            var worse = OpenedUrls("tap RateUsPanel(Clone)/Panel/btnWorse", "wait 1");
            Assert.StartsWith("mailto:", Assert.Single(worse));
            // A space in the mail link would mean its text was not escaped.
            Assert.DoesNotContain(" ", worse[0]);

            Game.Run("call SettingPanelIOS(Clone) SettingPanel.OnClick 10", "wait 0.5", "tap RateUsPanel(Clone)/Panel/btnLater", "wait 0.6");
            Assert.False(RateUsPanel.Instance.UIMask.activeSelf);
        }

        [Fact]
        public void SharingShowsTheNoticeWhenTheAppComesBackAndCountsForTheShareTask()
        {
            Game.NewDataFolder();
            Game.Start();
            // Set to 4 so that the share, noticed on resume, moves the task index to 5.
            PlayerData.Instance.CurTaskIndex = 4;
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", "call SettingPanelIOS(Clone) SettingPanel.OnClick 9", "pause", "resume", "wait 1");

            Assert.Equal("Thank you for sharing!", PELDEFENNativeShare.Instance.SharePanelMng.ShareStatusText.text);
            Assert.Equal(5, PlayerData.Instance.CurTaskIndex);
        }

        [Fact]
        public void MoreGamesOpenTheirLinksAndEveryFifthLaunchRecommendsOne()
        {
            Game.NewDataFolder();
            Game.Start();
            // The second tile, game2, opens entry 1 of MoreGameAds.
            var links = OpenedUrls("call Main NewGamePage.OnMoreGameRelease", "wait 1", "tap MoreGamePanel1(Clone)/Panel/game2", "wait 0.5");
            Assert.Equal(new[] { MoreGameConfig.MoreGameAds[1].LinkAndroid }, links);

            // The Start above is launch 1; each quit and start here adds one, and only launch 5
            // shows the full-screen panel.
            for (int launch = 2; launch <= 5; launch++)
            {
                Application.Quit();
                Game.Start();
                Assert.Equal(launch == 5, Engine.Find("FullAdPanel(Clone)") != null);
            }
        }

        [Fact]
        public void BackClosesTheOpenPanelThenQuitsSavingTheGame()
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call NewPlayerGuide(Clone) NewPlayerGuidePanel.OnClick 0", "wait 1", "call Main NewGamePage.OnSettingRelease", "wait 1");
            // The first back only closes the settings panel and does not ask to quit.
            Game.Run("back", "wait 0.5");
            Assert.False(SettingPanel.Instance.IsThisPanelShow);
            Assert.False(Engine.QuitRequested);

            Game.Run("back");

            Assert.True(Engine.QuitRequested);
            // The layout is taken after quitting and must match the continued game on the next
            // start.
            var saved = Board.Layout();
            Game.Start();
            Assert.True(GameData.Instance.IsContinue);
            Assert.Equal(saved, Board.Layout());
        }
    
        [Fact]
        public void AdsWaitForTheNewPlayerGamesThenNewGamesTryAnInterstitial()
        {
            Game.NewDataFolder();
            Game.Start();
            var shown = GoogleMobileAds.Api.InterstitialAd.ShownCount;
            // These three new games fall in the new-player period and show no interstitial.
            for (int i = 0; i < 3; i++)
                Game.Run("call Main NewGamePage.OnStartGameRelease", "call Main/UIParent/NewGamePanel_Main(Clone) NewGamePanel.OnClick 1", "wait 3");
            Assert.Equal(shown, GoogleMobileAds.Api.InterstitialAd.ShownCount);

            PlayerData.Instance.OneCardPlayCounts = CommonSetting.Instance.NewPlayerNoAdGameTime + 1;
            // Tries up to 20 new games and stops at the first interstitial.
            for (int i = 0; i < 20 && GoogleMobileAds.Api.InterstitialAd.ShownCount == shown; i++)
                Game.Run("call Main NewGamePage.OnStartGameRelease", "call Main/UIParent/NewGamePanel_Main(Clone) NewGamePanel.OnClick 1", "wait 3");

            Assert.True(GoogleMobileAds.Api.InterstitialAd.ShownCount > shown);
            Assert.Equal(GameState.Playing, GameData.Instance.state);
        }

        [Fact]
        public void AWinPlaysARewardedVideoThreeTimesADayThenShowsTheNativeAd()
        {
            var page = Board.Deal(Board.WonByTaps);
            PlayerData.Instance.OneCardPlayCounts = CommonSetting.Instance.NewPlayerNoAdGameTime + 1;
            // At 2, one win plays the third rewarded video of the day.
            GameData.Instance.VunglePlayCount = 2;
            var played = Vungle.PlayedCount;
            Board.WinByTaps();
            Assert.Equal(played + 1, Vungle.PlayedCount);
            Assert.Equal(3, GameData.Instance.VunglePlayCount);

            Game.Run("tap WinPanel(Clone)/btnOk", "wait 1");
            // A second win on the same day plays no further video and shows the native ad panel
            // instead.
            Board.Restart();
            Board.WinByTaps();
            Assert.Equal(played + 1, Vungle.PlayedCount);
            Assert.NotNull(Engine.Find("AdControllerNative(Clone)"));
        }
    }
}
