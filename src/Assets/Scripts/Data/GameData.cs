/*
 * Saves the game in progress as one lazily created shared instance, written to PlayerPrefs under
 * the key "GameData" as encrypted XML. Instance decrypts and deserializes the stored string, then
 * rebuilds PokerCardsListForRestart from its string form because that list is excluded from the
 * XML. On any failure the partial object is discarded and a fresh one is reset with Intial. Save
 * performs the reverse join before serializing. PokerCardOptions and PokerCardsForRestart each
 * pair a ToString with a parser that reads that same text layout back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Assets.Game.Util;
using Assets.Scripts.Component.Element;
using Beebyte.Obfuscator;
using UnityEngine;
using UnityUtilities;

namespace Assets.Scripts.Data
{
    [Serializable]
    [Skip]
    public class GameData
    {
        private static GameData _instance;

        public static GameData Instance
        {
            get
            {
                if (_instance == null)
                {
                    var value = PlayerPrefs.GetString("GameData");
                    if (!string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            var saveData = Security.Decrypt(value);
                            _instance = (GameData) SerializerHelper.Deserialize(typeof (GameData), saveData);
                            // When the string is empty the list keeps its field initializer's
                            // empty value; XmlSerializer runs the parameterless constructor, so
                            // the list is never null.
                            if(!string.IsNullOrEmpty(_instance.PokerCardsForRestartStringList))
                            {
                                // Entries are joined with '_' and each one reads as "number|suit",
                                // so a string built from two cards yields two entries.
                                string[] entries = _instance.PokerCardsForRestartStringList.Split('_');
                                _instance.PokerCardsListForRestart = new List<PokerCardsForRestart>();
                                for (int i = 0; i < entries.Length; i++)
                                {
                                    _instance.PokerCardsListForRestart.Add(PokerCardsForRestart.StringToPokerCardsForRestart(entries[i]));
                                }
                            }
                        }
                        catch (Exception err)
                        {
                            Debugger.Error(err.Message);
                            // A failure at any step, including a bad restart entry, throws away
                            // the whole loaded object so nothing half-parsed is kept.
                            _instance = null;
                        }
                    }

                    if (_instance == null)
                    {
                        _instance = new GameData();
                        _instance.Intial();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Resets one round. The starting score follows scoreMode: 1 or 2 gives 0, 3 gives -52, and
        /// any other value leaves score unchanged. flipCardCount is -1 unless scoreMode is 3 with
        /// cardMode 1 (giving 1) or cardMode 3 (giving 3). cardMode and scoreMode are not reset, so
        /// they must be set before calling.
        /// </summary>
        public void Intial()
        {
            IsContinue = false;
            IsRestart = false;
            state = GameState.LevelClear;
            steps = 0;
            if (scoreMode == 1 || scoreMode == 2)
            {
                score = 0;
            }
            else if (scoreMode == 3)
            {
                score = -52;
            }

            flipCardCount = -1;
            if (cardMode == 1 && scoreMode == 3)
            {
                flipCardCount = 1;
            }

            if (cardMode == 3 && scoreMode == 3)
            {
                flipCardCount = 3;
            }
            playTotalTime = 0;
            playTimeShow = "00:00:00";
            StartCalcTime = false;
        }
        
        /// <summary>
        /// Clears only IsContinue and steps; score, time and card layout are kept.
        /// </summary>
        public void LevelIntial()
        {
            IsContinue = false;
            steps = 0;
        }

        public void Save()
        {
            // Reads and writes the static _instance, not this, so the shared object is what gets
            // saved.
            var cardsForRestart = string.Empty;
            for(int i= 0;i<_instance.PokerCardsListForRestart.Count;i++)
            {
                cardsForRestart += _instance.PokerCardsListForRestart[i] + "_";
            }
            // Drops the trailing '_': three cards give "a_b_c_" which becomes "a_b_c". An empty
            // list leaves an empty string, which loading skips.
            if(cardsForRestart.Length > 0)
            {
                cardsForRestart = cardsForRestart.Substring(0, cardsForRestart.Length - 1);
            }

            _instance.PokerCardsForRestartStringList = cardsForRestart ;

            //存储游戏过程
            var xml = SerializerHelper.Serialize(_instance);
            PlayerPrefs.SetString("GameData", Security.Encrypt(xml));
        }

        [XmlElement]
        public bool IsContinue { get; set; }

        [XmlElement]
        public bool IsRestart { get; set; }

        [XmlElement]
        public string StepActionList { get; set; }

        [XmlElement]
        public GameState state { get; set; }

        [XmlElement]
        public int steps { get; set; }

        [XmlElement]
        public int cardMode { get; set; }

        [XmlElement]
        public int scoreMode { get; set; }

        [XmlElement]
        public int score { get; set; }
        
        /// <summary>
        /// Lacks XmlElement but, as a public read/write property without XmlIgnore, XmlSerializer
        /// still writes and reads it.
        /// </summary>
        public int flipCardCount { get; set; }

        [XmlElement]
        public string playTimeShow { get; set; }

        [XmlElement]
        public int playTotalTime { get; set; }

        // Written as an array: .NET's XmlSerializer cannot read a list of lists laid out as repeated elements.
        [XmlArray]
        public List<List<PokerCardOptions>> PokerCardOptionsLists = new List<List<PokerCardOptions>>();

        [XmlElement]
        public bool WinningDeal { get; set; }

        [XmlElement]
        public string WinningDealNumber { get; set; }

        [XmlElement]
        public int StartGameDrawStatue { get; set; }

        [XmlElement]
        public DateTime OpenDateTime { get; set; }

        [XmlElement]
        public int VunglePlayCount { get; set; }

        /// <summary>
        /// 今日展示评分框
        /// </summary>
        [XmlElement]
        public bool RateShowToday { get; set; }

        [XmlElement]
        public bool UpLoadDraw3 { get; set; }

        [XmlElement]
        public bool ChangeDrawMode { get; set; }

        /// <summary>
        /// Not written to XML directly; it is persisted through PokerCardsForRestartStringList,
        /// which Save fills and Instance parses.
        /// </summary>
        [XmlIgnore]
        public List<PokerCardsForRestart> PokerCardsListForRestart = new List<PokerCardsForRestart>();

        [XmlElement]
        public string PokerCardsForRestartStringList;

        [XmlElement]
        public bool StartCalcTime { get; set; }

        /// <summary>
        /// 是否已经是每日挑战
        /// </summary>
        [XmlElement]
        public bool DailyChallenge { get; set; }

        /// <summary>
        /// 每日挑战日期
        /// </summary>
        [XmlElement]
        public DateTime DailyDateTime { get; set; }

        /// <summary>
        /// XmlElement on a list writes each StepAction as a repeated element with no wrapping
        /// element.
        /// </summary>
        [XmlElement]
        public List<StepAction> stepActions = new List<StepAction>();

        /// <summary>
        /// 保存开局方案
        /// </summary>
        [XmlElement]
        public string WinDealSolution { get; set; }

        [XmlElement]
        public int WinDealSolutionStep;
        [XmlElement]
        public int WinDealSolutionTime;
        [XmlElement]
        public bool WinDealSolutionDraw3;
    }

    [Serializable]
    public class PokerCardOptions
    {
        [XmlElement]
        public int Id { get; set; }

        [XmlElement]
        public Suit CardSuit { get; set; }

        [XmlElement]
        public int CardNumber { get; set; }

        [XmlElement]
        public int CardColumn { get; set; }

        [XmlElement]
        public Vector3 CardPosition { get; set; }

        [XmlElement]
        public bool Isback { get; set; }

        /// <summary>
        /// Writes eight '_'-separated fields in the order StringToPokerCard reads them, with the
        /// suit as its integer value. For example, Id 7, suit 2, number 12, column 3, Isback true
        /// and position (1.5, -20, 0) produce "7_2_12_3_True_1.5_-20_0".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", Id, (int)CardSuit, CardNumber,
                        CardColumn, Isback, CardPosition.x, CardPosition.y, CardPosition.z);
        }

        /// <summary>
        /// Performs no checks: fewer than eight fields or any unparsable field throws. Enum.Parse
        /// accepts the numeric suit that ToString writes.
        /// </summary>
        public static PokerCardOptions StringToPokerCard(string cardString)
        {
            PokerCardOptions options = new PokerCardOptions();


            string[] fields = cardString.Split('_');

            options.Id = int.Parse(fields[0]);
            options.CardSuit = (Suit)Enum.Parse(typeof(Suit), fields[1]);
            options.CardNumber = int.Parse(fields[2]);
            options.CardColumn = int.Parse(fields[3]);
            options.Isback = bool.Parse(fields[4]);
            float x = float.Parse(fields[5]);
            float y = float.Parse(fields[6]);
            float z = float.Parse(fields[7]);
            options.CardPosition = new Vector3(x, y, z);
            return options;
        }
    }

    /// <summary>
    /// Stores only suit and number for a card. ToString writes "number|suitName", such as "12|"
    /// followed by the suit's enum name, and the parser reads it back. '|' is used inside an entry
    /// so that GameData.Save can separate entries with '_'.
    /// </summary>
    public class PokerCardsForRestart
    {
        public Suit CardSuit;

        public int CardNumber;

        public override string ToString()
        {
            return CardNumber + "|" + CardSuit;
        }

        public static PokerCardsForRestart StringToPokerCardsForRestart(string cardString)
        {
            PokerCardsForRestart options = new PokerCardsForRestart();
            string[] fields = cardString.Split('|');
            options.CardNumber = int.Parse(fields[0]);
            options.CardSuit = (Suit)Enum.Parse(typeof(Suit), fields[1]);
            return options;
        }
    }
}
