using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class StartTests
    {
        static string Layout(Assets.Scripts.Component.Page.NewGamePage page) =>
            string.Join(" / ", page.DealCardsTotalList.Select(col => string.Join(",", col.Select(c => c.name + (c.IsBack ? "?" : "")))))
            + " | " + string.Join(",", page.washedCardsList.Select(c => c.name));

        [Fact]
        public void FirstStartDealsTheTutorialDealToSevenColumnsAndTheStock()
        {
            Game.NewDataFolder();
            var page = Game.Start();

            Assert.Equal(GameState.Playing, GameData.Instance.state);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, page.DealCardsTotalList.Select(c => c.Count));
            Assert.All(page.DealCardsTotalList, col => Assert.Equal(col.Count - 1, col.Count(c => c.IsBack)));
            Assert.Equal(24, page.washedCardsList.Count);
            Assert.Equal("0", page.stepCountsNumber.text);
            var guide = Engine.Find("NewPlayerGuide(Clone)").GetComponent<NewPlayerGuidePanel>();
            Game.Run("tap NewPlayerGuide(Clone)/BtnRightV");
            Assert.Equal("On the columns, put a card on one a rank higher and of the other colour. Only a King goes to an empty column.", guide.TipTextV.text);
            Game.Run("tap NewPlayerGuide(Clone)/btnSkip", "wait 1");
            Assert.Null(Engine.Find("NewPlayerGuide(Clone)"));
        }

        [Fact]
        public void SecondStartContinuesTheSavedGame()
        {
            Game.NewDataFolder();
            var before = Layout(Game.Start());
            Application.Quit();

            var page = Game.Start();

            Assert.True(GameData.Instance.IsContinue);
            Assert.Equal(before, Layout(page));
            Assert.Null(Engine.Find("NewPlayerGuide(Clone)"));
        }
    }
}
