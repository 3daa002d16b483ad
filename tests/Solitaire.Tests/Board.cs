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

        public static NewGamePage Page => NewGamePage.Instance;

        /// <summary>Starts the program on a new data folder, then restarts with the deal in the modes given.</summary>
        public static NewGamePage Deal(string deal, int cardMode = 1, int scoreMode = 2)
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call NewPlayerGuide(Clone) NewPlayerGuidePanel.OnClick 0", "wait 1");
            GameData.Instance.PokerCardsListForRestart = deal.Split('_').Select(PokerCardsForRestart.StringToPokerCardsForRestart).ToList();
            GameData.Instance.cardMode = cardMode;
            GameData.Instance.scoreMode = scoreMode;
            NewGamePanel.Instance.OnClick(2);
            Engine.RunSeconds(4);
            return Page;
        }

        public static PokerCard Card(string name) => Object.FindObjectsOfType<PokerCard>().Single(c => c.name == name);

        public static string Path(PokerCard card)
        {
            var parts = new List<string>();
            for (var t = card.transform.GetChild(0).GetChild(1); t != null; t = t.parent) parts.Insert(0, t.gameObject.name);
            return string.Join("/", parts);
        }

        /// <summary>A tap on the card's face, then time for it to move.</summary>
        public static void Tap(string card, float wait = 0.6f) => Game.Run("tap " + Path(Card(card)), "wait " + wait);

        /// <summary>A press on the stock's top card back.</summary>
        public static void Draw() => Game.Run("tap " + Path(Page.washedCardsList.Last()).Replace("Content/Face", "Back"), "wait 0.6");

        public static string Column(int i) => string.Join(",", Page.DealCardsTotalList[i].Select(c => c.name));
        public static string Waste => string.Join(",", Page.OpenCardsList.Select(c => c.name));
        public static int Foundations => Page.CollectionCardsTotalList.Sum(f => f.Count);
    }
}
