/*
 * Starts the game on an empty data folder and checks the first deal and the new-player guide. It
 * also checks that a second start continues the saved game instead of dealing again.
 */
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartDealsTheTutorialDealToSevenColumnsAndTheStock()
        {
            Game.NewDataFolder();
            var page = Game.Start();

            Assert.Equal(GameState.Playing, GameData.Instance.state);
            // Columns hold 1 to 7 cards, 28 in all, which leaves 24 of the 52 cards for the stock.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, page.DealCardsTotalList.Select(c => c.Count));
            // In each column only the top card lies face up.
            Assert.All(page.DealCardsTotalList, col => Assert.Equal(col.Count - 1, col.Count(c => c.IsBack)));
            Assert.Equal(24, page.washedCardsList.Count);
            Assert.Equal("0", page.stepCountsNumber.text);
            var guide = Engine.Find("NewPlayerGuide(Clone)").GetComponent<NewPlayerGuidePanel>();
            // The right arrow moves the guide on to its next tip, whose text is checked below.
            Game.Run("tap NewPlayerGuide(Clone)/BtnRightV");
            Assert.Equal("On the columns, put a card on one a rank higher and of the other colour. Only a King goes to an empty column.", guide.TipTextV.text);
            Game.Run("tap NewPlayerGuide(Clone)/btnSkip", "wait 1");
            Assert.Null(Engine.Find("NewPlayerGuide(Clone)"));
        }

        [Fact]
        public void SecondStartContinuesTheSavedGame()
        {
            Game.NewDataFolder();
            Game.Start();
            var before = Board.Layout();
            Application.Quit();

            Game.Start();

            Assert.True(GameData.Instance.IsContinue);
            Assert.Equal(before, Board.Layout());
            Assert.Null(Engine.Find("NewPlayerGuide(Clone)"));
        }
    }
}
