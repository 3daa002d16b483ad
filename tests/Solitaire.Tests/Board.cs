using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using UnityEngine;

namespace Solitaire.Tests
{
    /// <summary>Deals a chosen deal through the game's own restart, and plays it as a player would.</summary>
    public static class Board
    {
        /// <summary>
        /// The stock turns up the Aces to the Sixes in foundation order, and each column holds one
        /// suit rising from its top card: tapping every card that turns up wins.
        /// </summary>
        public const string WonByTaps = "6|Diamond_6|Club_6|Heart_6|Spade_5|Diamond_5|Club_5|Heart_5|Spade_4|Diamond_4|Club_4|Heart_4|Spade_3|Diamond_3|Club_3|Heart_3|Spade_2|Diamond_2|Club_2|Heart_2|Spade_1|Diamond_1|Club_1|Heart_1|Spade_7|Spade_8|Spade_8|Heart_9|Spade_9|Heart_9|Club_10|Spade_10|Heart_10|Club_10|Diamond_11|Spade_11|Heart_11|Club_11|Diamond_7|Diamond_12|Spade_12|Heart_12|Club_12|Diamond_8|Diamond_7|Club_13|Spade_13|Heart_13|Club_13|Diamond_9|Diamond_8|Club_7|Heart";

        /// <summary>
        /// Black Kings, Queens, Jacks and a black Ten on top, the Aces and the reds that would fit
        /// hidden beneath them, and a stock with nothing that plays: no move at all once the stock
        /// is turned over in Vegas.
        /// </summary>
        public const string Stuck = "2|Spade_3|Spade_4|Spade_5|Spade_6|Spade_7|Spade_8|Spade_9|Spade_7|Heart_8|Heart_13|Heart_2|Club_3|Club_4|Club_5|Club_6|Club_7|Club_8|Club_9|Club_10|Club_6|Diamond_7|Diamond_8|Diamond_13|Diamond_10|Spade_6|Heart_11|Club_5|Diamond_5|Heart_11|Spade_4|Diamond_4|Heart_3|Diamond_12|Club_3|Heart_2|Diamond_2|Heart_9|Diamond_12|Spade_9|Heart_10|Diamond_10|Heart_11|Diamond_11|Heart_13|Club_12|Diamond_12|Heart_1|Diamond_1|Club_1|Heart_1|Spade_13|Spade";

        public static NewGamePage Page => NewGamePage.Instance;

        public static string Layout() =>
            string.Join(" / ", Page.DealCardsTotalList.Select(col => string.Join(",", col.Select(c => c.name + (c.IsBack ? "?" : "")))))
            + " | " + string.Join(",", Page.washedCardsList.Select(c => c.name));

        /// <summary>
        /// Starts the program on a new data folder and deals a new game, then restarts it with the
        /// deal in the modes given.
        /// </summary>
        public static NewGamePage Deal(string deal, int cardMode = 1, int scoreMode = 2)
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call NewPlayerGuide(Clone) NewPlayerGuidePanel.OnClick 0", "wait 1", "call Main NewGamePage.OnStartGameRelease", "wait 1",
                "tap Main/UIParent/NewGamePanel_Main(Clone)/Panel/btnNewGame", "wait 4");
            GameData.Instance.PokerCardsListForRestart = deal.Split('_').Select(PokerCardsForRestart.StringToPokerCardsForRestart).ToList();
            GameData.Instance.cardMode = cardMode;
            GameData.Instance.scoreMode = scoreMode;
            Restart();
            return Page;
        }

        /// <summary>The New Game panel's restart button.</summary>
        public static void Restart() =>
            Game.Run("call Main NewGamePage.OnStartGameRelease", "wait 1", "tap Main/UIParent/NewGamePanel_Main(Clone)/Panel/btnRestart", "wait 4");

        public static PokerCard Card(string name) => Object.FindObjectsOfType<PokerCard>().Single(c => c.name == name);

        public static string Path(PokerCard card)
        {
            var parts = new List<string>();
            for (var t = card.transform.GetChild(0).GetChild(1); t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
            return string.Join("/", parts);
        }

        /// <summary>A tap on the card's face, then time for it to move.</summary>
        public static void Tap(string card, float wait = 0.6f) => Game.Run("tap " + Path(Card(card)), "wait " + wait);

        /// <summary>A drag of the card's face by dx, dy canvas units, then time for the cards to settle.</summary>
        public static void Drag(string card, float dx, float dy) => Game.Run($"drag {Path(Card(card))} {dx} {dy}", "wait 0.6");

        /// <summary>A press on the stock's top card back.</summary>
        public static void Draw() => Game.Run("tap " + Path(Page.washedCardsList.Last()).Replace("Content/Face", "Back"), "wait 0.6");

        /// <summary>
        /// On WonByTaps: turns over the stock tapping each card to its foundation, then taps the
        /// lowest column top while the condition holds.
        /// </summary>
        public static void TapToFoundations(System.Func<bool> whileTrue)
        {
            for (int i = 0; i < 24; i++)
            {
                Draw();
                Tap(Page.OpenCardsList.Last().name);
            }
            while (whileTrue())
                Tap(Page.DealCardsTotalList.Where(c => c.Count > 0).Select(c => c.Last()).OrderBy(c => c.CardNumber).First().name);
        }

        /// <summary>On WonByTaps: taps every card to its foundation until the game is won.</summary>
        public static void PlayToTheWin() =>
            TapToFoundations(() => Page.DealCardsTotalList.Any(c => c.Count > 0) && GameData.Instance.state == GameState.Playing);

        /// <summary>Plays WonByTaps to the win, then through the win animation to the win panel.</summary>
        public static void WinByTaps()
        {
            PlayToTheWin();
            Engine.RunSeconds(15);
        }

        public static string Column(int i) => string.Join(",", Page.DealCardsTotalList[i].Select(c => c.name));
        public static string Waste => string.Join(",", Page.OpenCardsList.Select(c => c.name));
        public static int Foundations => Page.CollectionCardsTotalList.Sum(f => f.Count);
    }
}
