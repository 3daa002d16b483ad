/*
 * Plays Klondike through the Board helpers as a player would, by taps, drags, stock draws and
 * panel buttons. It checks the board, the score and step texts, and the PlayerData counters. Most
 * tests deal WonByTaps or Stuck through Board.Deal, which starts on a new data folder, so each
 * begins from empty saved data. The pause and unrecorded-win tests instead start a second time on
 * the folder the first start left. The waits after each action give the game's animations time to
 * finish before the board is read.
 */
using System.Linq;
using Assets.Scripts.Component.Effect;
using Assets.Scripts.Data;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solitaire.Tests
{
    public class PlayTests
    {
        [Fact]
        public void TappingAnAceSendsItToItsFoundationAndCounts()
        {
            var page = Board.Deal(Board.WonByTaps);
            Board.Draw();
            Assert.Equal("Spade1", Board.Waste);

            Board.Tap("Spade1");

            Assert.Equal("Spade1", string.Join(",", page.CollectionCardsTotalList.SelectMany(f => f).Select(c => c.name)));
            // One step for the draw and one for the tap; under Board.Deal's default scoreMode 2,
            // the score after both is 10.
            Assert.Equal("2", page.stepCountsNumber.text);
            Assert.Equal("10", page.scoreValueNumber.text);
        }

        [Fact]
        public void TappingEveryCardThatTurnsUpWinsAndShowsTheWinPanel()
        {
            var page = Board.Deal(Board.WonByTaps);
            Board.PlayToTheWin();
            Assert.Equal(52, Board.Foundations);
            Engine.RunSeconds(15);

            Assert.NotNull(WinPanel.Instance);
            Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
            var seconds = (int)System.TimeSpan.Parse(page.clockValueNumber.text).TotalSeconds;
            // The win panel's score is the game score plus 700000 divided by the seconds played,
            // in integer division: 260 points after 140 seconds give 260 + 5000 = 5260.
            Assert.Equal((int.Parse(page.scoreValueNumber.text) + 700000 / seconds).ToString(), WinPanel.Instance.YourScoreText.text);
        }
    
        [Fact]
        public void DraggedCardsLandOnlyWhereKlondikeAllowsAndTurnUpTheCardBeneath()
        {
            var page = Board.Deal(Board.WonByTaps);

            // Dragged left, Heart8 lands on Club9 in column 4, a red on a black one lower, and the
            // card it covered, Heart9, turns face up.
            Board.Drag("Heart8", -100, 0);
            Assert.Equal("Club13,Club12,Club11,Club10,Club9,Heart8", Board.Column(4));
            Assert.False(Board.Card("Heart9").IsBack);

            var from = Board.Card("Heart7").transform.localPosition;
            // Heart7 has nowhere legal to go to the right, so it snaps back to where it was and
            // the step count stays at the one move above.
            Board.Drag("Heart7", 100, 0);
            Assert.Equal("Heart7", Board.Column(0));
            Assert.Equal(from, Board.Card("Heart7").transform.localPosition);
            Assert.Equal("1", page.stepCountsNumber.text);
        }
    
        [Fact]
        public void NewGameFromThePanelTakesTheSettingsAndCountsTheGame()
        {
            Game.NewDataFolder();
            var page = Game.Start();
            var tutorial = Board.Layout();
            CommonSetting.Instance.Draw3 = true;
            CommonSetting.Instance.ScoreMode = 3;

            // The New Game panel takes the settings changed just above: three-card draw and Vegas
            // scoring.
            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap Main/UIParent/NewGamePanel_Main(Clone)/Panel/btnNewGame", "wait 4");

            Assert.Equal(3, GameData.Instance.cardMode);
            Assert.Equal(3, GameData.Instance.scoreMode);
            // Vegas starts at minus 52, and 52 cards less the 28 dealt to the seven columns (1 + 2
            // + ... + 7) leave 24 in the stock.
            Assert.Equal("-52", page.scoreValueNumber.text);
            Assert.Equal(24, page.washedCardsList.Count);
            Assert.NotEqual(tutorial, Board.Layout());
            Assert.Equal(1, PlayerData.Instance.ThreeCardsPlayCounts);
            Assert.Equal(1, PlayerData.Instance.ScoreVegasPlayCounts);
        }

        [Fact]
        public void RestartDealsTheSameCardsAgain()
        {
            Board.Deal(Board.WonByTaps);
            var dealt = Board.Layout();
            Board.Drag("Heart8", -100, 0);

            Board.Restart();

            Assert.Equal(dealt, Board.Layout());
            Assert.Equal(0, GameData.Instance.steps);
            var column = Engine.Find("Main/Column0").GetComponent<Image>();
            // A column's raycast flag, which lies outside the game state, survives a restart.
            column.raycastTarget = false;
            Board.Restart();
            Assert.False(column.raycastTarget);
        }

        [Fact]
        public void StockDealsThreeAtATimeAndVegasRecyclesItOnlyAsOftenAsAllowed()
        {
            var page = Board.Deal(Board.WonByTaps, cardMode: 3, scoreMode: 3);
            Board.Draw();
            Assert.Equal("Spade1,Heart1,Club1", Board.Waste);
            for (int i = 1; i < 8; i++) Board.Draw();
            Assert.Empty(page.washedCardsList);

            Game.Run("tap Main/Stock", "wait 1");
            Assert.Equal(24, page.washedCardsList.Count);
            // The counter reads 2 after the first recycle and 1 after the second, when the stock
            // object is also made inactive.
            Assert.Equal(2, GameData.Instance.flipCardCount);
            for (int i = 0; i < 8; i++) Board.Draw();
            Game.Run("tap Main/Stock", "wait 1");

            Assert.Equal(1, GameData.Instance.flipCardCount);
            Assert.False(Engine.Find("Main/Stock").activeSelf);
        }

        [Fact]
        public void UndoTakesBackTheMoveAndItsScore()
        {
            var page = Board.Deal(Board.WonByTaps);
            Board.Draw();
            var drawn = Board.Card("Spade1").transform.localPosition;
            Board.Tap("Spade1");
            Assert.Equal("10", page.scoreValueNumber.text);

            // Undo puts Spade1 back in the waste at its drawn position and takes the foundation
            // move's 10 points off again.
            Game.Run("tap Main/btnPopStep", "wait 1");

            Assert.Equal("Spade1", Board.Waste);
            Assert.Equal(drawn, Board.Card("Spade1").transform.localPosition);
            Assert.Equal(0, Board.Foundations);
            Assert.Equal("0", page.scoreValueNumber.text);

            Board.Drag("Heart8", -100, 0);
            // A wait of 0.12 seconds reads Heart9 mid-animation: its back is showing again and is
            // still narrower than full scale as the undo turns it face down.
            Game.Run("tap Main/btnPopStep", "wait 0.12");
            var back = Board.Card("Heart9").CardBackSprite.transform;
            Assert.True(back.gameObject.activeSelf && back.localScale.x < 1);
        }

        [Fact]
        public void HintShowsTheMovesAndWithNoneLeftTheGameIsLostAndCanBeRestarted()
        {
            var page = Board.Deal(Board.WonByTaps);
            Game.Run("call Main NewGamePage.OnHintRelease", "wait 0.5");
            Assert.Equal("Hint 1/4", page.HintDescText.text);

            Board.Deal(Board.Stuck, cardMode: 1, scoreMode: 3);
            var dealt = Board.Layout();
            // In one-card mode, 24 draws turn over the whole stock; the loss shows only on the
            // last one, when Stuck has no move left.
            for (int i = 0; i < 23; i++) Board.Draw();
            Assert.Null(GameOverPanel.Instance);
            Board.Draw();
            Assert.True(GameOverPanel.Instance.gameObject.activeSelf);

            Game.Run("tap Main/UIParent/GameOverPanel(Clone)/btnRestart", "wait 4");
            Assert.Equal(dealt, Board.Layout());
            Assert.False(GameOverPanel.Instance.gameObject.activeSelf);
        }

        [Fact]
        public void AutoCompleteCollectsTheOpenBoardToAWin()
        {
            var page = Board.Deal(Board.WonByTaps);
            // Plays until no column holds a face-down card, which brings up the auto-complete
            // offer.
            Board.TapToFoundations(() => page.DealCardsTotalList.Any(c => c.Any(card => card.IsBack)));
            Engine.RunSeconds(1);
            Assert.True(AutoCompeltePanel.Instance.PanelTransform.gameObject.activeSelf);

            // Declines the offer, then starts auto-complete from the board's button and gives it
            // 20 seconds to collect every card.
            Game.Run("tap AutoCompeltePanel/PanelTransform/btnLater", "wait 1", "tap Main/btnAutoComplete", "wait 20");

            Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
            Assert.NotNull(WinPanel.Instance);
        }

        [Fact]
        public void PausingSavesTheGameThatTheNextStartContinues()
        {
            Board.Deal(Board.WonByTaps);
            Board.Drag("Heart8", -100, 0);
            var played = Board.Layout();
            // The pause command saves the game; the next Game.Start keeps the same data folder, so
            // it continues this game.
            Game.Run("pause");

            Game.Start();

            Assert.Equal(played, Board.Layout());
            Assert.Equal(1, GameData.Instance.steps);
            var from = Board.Card("Heart8").transform.localPosition;
            // Dragged right, Heart8 has no legal place and returns to Club9, ending at the same
            // position as before.
            Board.Drag("Heart8", 200, 0);
            Assert.Equal("Club13,Club12,Club11,Club10,Club9,Heart8", Board.Column(4));
            Assert.Equal(from, Board.Card("Heart8").transform.localPosition);
            Assert.Equal(Assets.Scripts.Component.Page.NewGamePage.Instance.dealCardsPosition.y, Board.Card("Club13").transform.localPosition.y);
        }

        [Fact]
        public void AWinLeftUnrecordedIsRecordedAtTheNextStart()
        {
            Game.NewDataFolder();
            GameData.Instance.state = GameState.Win;
            GameData.Instance.scoreMode = 2;
            GameData.Instance.StartGameDrawStatue = 1;
            GameData.Instance.score = 50;
            GameData.Instance.playTotalTime = 100;
            GameData.Instance.steps = 90;
            // Game.Start forgets what is in memory, so this unrecorded win reaches it only through
            // the saved data.
            GameData.Instance.Save();
            PlayerPrefs.Save();

            Game.Start();

            // On start, the win is recorded: 50 points plus 700000 / 100 seconds = 7000 give the
            // standard high score, with 100 seconds and 90 steps as the bests.
            Assert.Equal(50 + 7000, PlayerData.Instance.OneCardStandardHighScore);
            Assert.Equal(100, PlayerData.Instance.OneCardBestTime);
            Assert.Equal(90, PlayerData.Instance.OneCardBestStep);
        }

        [Fact]
        public void PulseEffectsRunAtTheirSpeedOnceInitialisedOn()
        {
            // Needs only a data folder and no scene: the effects run on a bare object once
            // initialised.
            Game.NewDataFolder();
            var card = new GameObject("card");
            card.AddComponent<ScaleEff>().Init(1.05f, 0.9f, 0.2f, true);
            var fade = card.AddComponent<ColorAEff>();
            fade.TargetImage = card.AddComponent<Image>();
            fade.TargetImage.color = new Color(1, 1, 1, 0);
            fade.Init(1, 0, 0.2f, true);

            Engine.RunSeconds(0.2f);

            Assert.InRange(card.transform.localScale.x, 1.02f, 1.05f);
            Assert.Equal(1, card.transform.localScale.z);
            Assert.InRange(fade.TargetImage.color.a, 0.03f, 0.05f);
        }
    
        [Fact]
        public void DoubleTappingACardSendsItToItsFoundation()
        {
            var page = Board.Deal(Board.WonByTaps);
            Board.Draw();

            // The first tap waits no time, so the second comes straight after it as a double tap.
            Board.Tap("Spade1", 0);
            Board.Tap("Spade1", 1);

            Assert.Equal("Spade1", string.Join(",", page.CollectionCardsTotalList[0].Select(c => c.name)));
            Assert.Empty(page.OpenCardsList);
        }
    }
}
