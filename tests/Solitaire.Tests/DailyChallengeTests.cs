/*
 * Checks the daily challenge from calendar to crown. Without a server, the calendar gives way to
 * an alert. With a local GameServer.Server, the calendar lists the month, plays the day's served
 * deal and records one crown a day. The calendar's buttons switch months and open their panels.
 * Tests that go online start the server, call Game.NewDataFolder, then set GAME_SERVER to the
 * server's address; that order matters, as NewDataFolder clears GAME_SERVER. Panels are driven by
 * calling their OnClick with a button index through Game.Run, and results are read from the
 * panels' Instance fields and PlayerData.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class DailyChallengeTests
    {
        [Fact]
        public void OfflineTheCalendarGivesWayToTheNetworkAlert()
        {
            // NewDataFolder leaves GAME_SERVER unset, so every request the calendar makes fails at
            // once and the alert is shown instead of the panel.
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call Main NewGamePage.OnChallengeRelease", "wait 1");

            Assert.Null(DailyChallengePanel.Instance);
            Assert.Equal("The daily challenge needs a network connection. Please try again later.", AlertPanel.Instance.TitleText.text);
        }

        [Fact]
        public void TodaysDealIsPlayedAndOnlyItsFirstWinCrownsTheDay()
        {
            var folder = Game.TempFolder();
            // The server is given this folder as its data, so the deal it serves for the day is
            // WonByTaps, as the check on PokerCardsListForRestart below confirms.
            Directory.CreateDirectory(Path.Combine(folder, "data", "everyday", "1"));
            File.WriteAllText(Path.Combine(folder, "data", "everyday", "1", "0.txt"), Board.WonByTaps);
            using var server = new GameServer.Server(0, Path.Combine(folder, "store"), Path.Combine(folder, "data"));
            Game.NewDataFolder();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            var page = Game.Start();
            Game.Run("call NewPlayerGuide(Clone) NewPlayerGuidePanel.OnClick 0", "wait 1", "call Main NewGamePage.OnChallengeRelease", "wait 1");
            var today = TimeManager.Init.Now().Date;
            Assert.True(DailyChallengePanel.Instance.IsThisPanelShow);
            // One day cell is active for each day of the month the game's clock is in: 31 in a
            // 31-day month, 28 in a common February.
            Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month), DailyChallengePanel.Instance.DailyChallengeItemList.Count(d => d.gameObject.activeSelf));

            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 5", "wait 5");
            Assert.True(GameData.Instance.DailyChallenge);
            Assert.Equal(Board.WonByTaps, string.Join("_", GameData.Instance.PokerCardsListForRestart));
            Board.WinByTaps();

            Assert.Equal(1, PlayerData.Instance.DayDailyInfoDic[today.Ticks]);
            Assert.Equal(1, PlayerData.Instance.MonthDailyInfoDic[$"{today.Year}{today.Month}"]);
            Assert.NotNull(Engine.Find("DailyChallengeWinPanel(Clone)"));

            // Quitting and starting again drops what is in memory, so a crown still counted
            // afterwards must come from saved data.
            Application.Quit();
            page = Game.Start();
            Assert.Equal(1, PlayerData.Instance.DayDailyInfoDic[today.Ticks]);

            Game.Run("call Main NewGamePage.OnChallengeRelease", "wait 1", $"tap DailyChallengePanel(Clone)/Middle/Days/Day{today.Day}",
                "call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 5", "wait 5");
            Board.WinByTaps();
            Assert.NotNull(Engine.Find("DailyChallengeWinPanel(Clone)"));
            // A second win on the same day leaves the month's count at 1.
            Assert.Equal(1, PlayerData.Instance.MonthDailyInfoDic[$"{today.Year}{today.Month}"]);

            // Pushes the play count past the no-ad allowance, so closing the win panel plays one
            // ad, which Vungle.PlayedCount counts.
            PlayerData.Instance.OneCardPlayCounts = CommonSetting.Instance.NewPlayerNoAdGameTime + 1;
            var played = Vungle.PlayedCount;
            Game.Run("call DailyChallengeWinPanel(Clone) DailyChallengeWinPanel.OnClick 0", "wait 1");
            Assert.Equal(played + 1, Vungle.PlayedCount);
            Assert.Null(Engine.Find("DailyChallengeWinPanel(Clone)"));
        }

        [Fact]
        public void CalendarControlsSwitchMonthsAndOpenTheHelpTheCupsAndTheMonths()
        {
            using var server = new GameServer.Server(0, Game.TempFolder());
            Game.NewDataFolder();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            Game.Start();
            Game.Run("call Main NewGamePage.OnChallengeRelease", "wait 1");
            var panel = DailyChallengePanel.Instance;
            var thisMonth = panel.MonthTitle.text;

            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 2", "wait 1");
            Assert.NotEqual(thisMonth, panel.MonthTitle.text);
            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 3", "wait 1");
            Assert.Equal(thisMonth, panel.MonthTitle.text);

            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 4", "wait 1");
            Assert.StartsWith("10 more crowns to win the bronze trophy", AlertPanel.Instance.TitleText.text);
            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 1", "wait 1");
            Assert.Equal("Each day has its own deal. Win it to earn a crown.", DailyHelpPanel.Instance.TipText.text);
            Game.Run("call DailyChallengePanel(Clone) DailyChallengePanel.OnClick 6", "wait 1");
            Assert.Equal(System.DateTime.Now.Year.ToString(), MonthPanel.Instance.YearText.text);
        }
    }
}
