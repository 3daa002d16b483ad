/*
 * Writes game, player and setting values, saves each record and flushes PlayerPrefs, then drops
 * the loaded state with Game.Forget and checks what the Instance properties return afterward. The
 * first test expects every saved field back unchanged, including the nested card lists and a
 * dictionary entry. The second edits the stored text of two records and expects both records to
 * load at their defaults rather than partly filled.
 */
using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class SaveTests
    {
        [Fact]
        public void SavedGamePlayerAndSettingsAreReadBackByAFreshLoad()
        {
            Game.NewDataFolder();
            GameData.Instance.score = 345;
            GameData.Instance.steps = 12;
            GameData.Instance.PokerCardsListForRestart.Add(new PokerCardsForRestart { CardSuit = Suit.Heart, CardNumber = 13 });
            GameData.Instance.PokerCardOptionsLists.Add(new System.Collections.Generic.List<PokerCardOptions> { new PokerCardOptions { CardNumber = 7, CardColumn = 3 } });
            PlayerData.Instance.OneCardBestTime = 77;
            PlayerData.Instance.DayDailyInfoDic[20261213] = 1;
            CommonSetting.Instance.Draw3 = true;
            CommonSetting.Instance.ScoreMode = 3;
            GameData.Instance.Save();
            PlayerData.Instance.Save();
            CommonSetting.Instance.Save();
            // PlayerPrefs.Save writes the keys set by the three Save calls to storage before the
            // in-memory state is dropped.
            PlayerPrefs.Save();

            Game.Forget();

            Assert.Equal(345, GameData.Instance.score);
            Assert.Equal(12, GameData.Instance.steps);
            var card = Assert.Single(GameData.Instance.PokerCardsListForRestart);
            Assert.Equal(Suit.Heart, card.CardSuit);
            Assert.Equal(13, card.CardNumber);
            Assert.Equal(3, Assert.Single(Assert.Single(GameData.Instance.PokerCardOptionsLists)).CardColumn);
            Assert.Equal(77, PlayerData.Instance.OneCardBestTime);
            Assert.Equal(1, PlayerData.Instance.DayDailyInfoDic[20261213]);
            Assert.True(CommonSetting.Instance.Draw3);
            Assert.Equal(3, CommonSetting.Instance.ScoreMode);
        }

        [Fact]
        public void ASaveWithAMalformedEntryLoadsAsAFreshRecord()
        {
            Game.NewDataFolder();
            PlayerData.Instance.OneCardBestTime = 77;
            PlayerData.Instance.DayDailyInfoDic[20261213] = 1;
            PlayerData.Instance.Save();
            GameData.Instance.score = 345;
            GameData.Instance.PokerCardsListForRestart.Add(new PokerCardsForRestart { CardSuit = Suit.Heart, CardNumber = 13 });
            GameData.Instance.Save();
            // Both records come back at defaults, even fields the edits did not touch, such as
            // OneCardBestTime and score.
            Corrupt("PlayerData", "20261213_1", "20261213_1|20261213_2");
            Corrupt("GameData", "13|Heart", "13|Heart_13|");
            PlayerPrefs.Save();

            Game.Forget();

            Assert.Equal(0, PlayerData.Instance.OneCardBestTime);
            Assert.Empty(PlayerData.Instance.DayDailyInfoDic);
            Assert.Equal(0, GameData.Instance.score);
        }

        /// <summary>
        /// Decrypts the string stored under key, replaces every occurrence of entry with malformed,
        /// encrypts the result and writes it back under the same key, so the load meets valid
        /// encryption around a bad entry.
        /// </summary>
        static void Corrupt(string key, string entry, string malformed) =>
            PlayerPrefs.SetString(key, Security.Encrypt(Security.Decrypt(PlayerPrefs.GetString(key)).Replace(entry, malformed)));
    }
}
