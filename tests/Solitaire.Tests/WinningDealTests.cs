/*
 * Deals winning deals through the new-game panel and checks where they come from: either a bundled
 * deal file, or a GameServer.Server that stores each won deal as one file in a temp folder and
 * serves it back with its solution. Setting GAME_SERVER after the deal and before the win points
 * the upload at that server. A served deal can be replayed frame by frame to its end, and a
 * shorter win replaces the stored solution.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class WinningDealTests
    {
        const string Panel = "Main/UIParent/NewGamePanel_Main(Clone)/Panel/";

        [Fact]
        public void OfflineAWinningDealIsOneOfTheLocalDealsWithItsNumber()
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap " + Panel + "btnWinningDeal", "wait 4");

            // The number is ten digits long and names file number - 1, so 0000000003 reads as 3
            // and loads 2.txt.
            var number = int.Parse(GameData.Instance.WinningDealNumber);
            Assert.Equal(10, GameData.Instance.WinningDealNumber.Length);
            var local = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "1", (number - 1) + ".txt"));
            // The deal joined with underscores must equal the file text, card for card.
            Assert.Equal(local, string.Join("_", GameData.Instance.PokerCardsListForRestart));
            Assert.Equal(GameState.Playing, GameData.Instance.state);
        }

        [Fact]
        public void VegasScoringRefusesAWinningDeal()
        {
            Game.NewDataFolder();
            Game.Start();
            // Set directly, so the refusal comes from score mode 3 alone.
            CommonSetting.Instance.ScoreMode = 3;
            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap " + Panel + "btnWinningDeal", "wait 1");

            Assert.Equal("Winning deals cannot be played in Vegas scoring.", AlertPanel.Instance.TitleText.text);
        }

        [Fact]
        public void AWonDealIsUploadedServedBackWithItsSolutionAndReplayedToTheEnd()
        {
            var store = Game.TempFolder();
            // Port 0 lets the server pick a free port, and its Address is what the game is given.
            using var server = new GameServer.Server(0, store);
            var page = Board.Deal(Board.WonByTaps);
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            Board.WinByTaps();
            // One file after one win means the deal was uploaded on winning.
            Assert.Single(Directory.GetFiles(store));
            Game.Run("tap WinPanel(Clone)/btnOk", "wait 1");

            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap " + Panel + "btnWinningDeal", "wait 4");
            Assert.Equal("0000001000", GameData.Instance.WinningDealNumber);
            Assert.Equal(Board.WonByTaps, string.Join("_", GameData.Instance.PokerCardsListForRestart));
            Assert.True(page.btnWinDealReplay.gameObject.activeSelf);

            Game.Run("tap Main/btnWinDealReplay", "wait 1", "tap Main/UIParent/ShowReplayPanel(Clone)/ShowReplayItem/btnShow");
            var moves = GameData.Instance.WinDealSolutionStep;
            Assert.Equal("#-0000001000 Solution Show", page.ShowTitle.text);
            int most = 0;
            // Allows 60 frames for each solution move plus ten spare moves, so 100 moves give
            // 6,600 frames. The peak foundation count is kept because the board is cleared at the
            // end.
            for (int frame = 0; frame < (moves + 10) * 60; frame++)
            {
                Engine.Frame();
                most = Math.Max(most, Board.Foundations);
            }

            // The last move and the stop that clears the board for the end panel come in one frame.
            Assert.Equal(51, most);
            var end = Engine.Find("Main/UIParent/ShowReplayPanel(Clone)/EndReplayItem");
            Assert.True(end != null && end.activeInHierarchy);

            // Changing the draw mode of a deal with a solution waits for a confirmation.
            const string Setting = "tap SettingPanelIOS(Clone)/";
            // The first Draw3 tap is cancelled; the second leaves Draw3 off, with the confirmation
            // open until it is confirmed.
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", Setting + "BtnDraw3", Setting + "ChangeDrawConfirmItem/btnCancel", Setting + "BtnDraw3");
            Assert.False(CommonSetting.Instance.Draw3);
            Assert.True(SettingPanel.Instance.ChangeDrawConfirmItem.activeSelf);
            Game.Run(Setting + "ChangeDrawConfirmItem/btnConfirm", "wait 0.5");
            Assert.True(CommonSetting.Instance.Draw3);
            Assert.False(SettingPanel.Instance.ChangeDrawConfirmItem.activeSelf || page.btnWinDealReplay.gameObject.activeSelf);
        }
    
        [Fact]
        public void WinningAServedDealInFewerMovesUploadsTheShorterSolution()
        {
            var store = Game.TempFolder();
            using var server = new GameServer.Server(0, store);
            var page = Board.Deal(Board.WonByTaps);
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            // Drawing 24 times and tapping the stock once more adds 25 steps to the first win.
            for (int i = 0; i < 24; i++) Board.Draw();
            Game.Run("tap Main/Stock", "wait 1");
            Board.WinByTaps();
            Game.Run("tap WinPanel(Clone)/btnOk", "wait 1");
            var saved = File.ReadAllText(Directory.GetFiles(store).Single());

            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap " + Panel + "btnWinningDeal", "wait 4");
            Board.WinByTaps();

            var step = (Func<string, int>)(json => System.Text.Json.JsonDocument.Parse(json).RootElement.GetProperty("step").GetInt32());
            // A single file after the second win means the shorter solution, 25 steps fewer,
            // replaced the first.
            Assert.Equal(step(saved) - 25, step(File.ReadAllText(Directory.GetFiles(store).Single())));
        }
    }
}
