using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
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
            Assert.Equal("2", page.stepCountsNumber.text);
            Assert.Equal("10", page.scoreValueNumber.text);
        }

        [Fact]
        public void TappingEveryCardThatTurnsUpWinsAndShowsTheWinPanel()
        {
            var page = Board.Deal(Board.WonByTaps);
            for (int i = 0; i < 24; i++)
            {
                Board.Draw();
                Board.Tap(page.OpenCardsList.Last().name);
            }
            while (page.DealCardsTotalList.Any(c => c.Count > 0) && GameData.Instance.state == GameState.Playing)
            {
                var next = page.DealCardsTotalList.Where(c => c.Count > 0).Select(c => c.Last()).OrderBy(c => c.CardNumber).First();
                Board.Tap(next.name);
            }
            Assert.Equal(52, Board.Foundations);
            Engine.RunSeconds(15);

            Assert.NotNull(WinPanel.Instance);
            Assert.Equal(1, PlayerData.Instance.OneCardWonCounts);
        }
    }
}
