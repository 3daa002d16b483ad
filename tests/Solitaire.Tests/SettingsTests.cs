/*
 * Opens the settings, style and statistics panels through Game.Run scripts and checks that each
 * control changes the stored settings, player records or board. Where a test quits and starts
 * again, it also checks that the change survives the restart. Setting presses a numbered settings
 * button and waits half a second so the panel can react before the next step.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class SettingsTests
    {
        static void Setting(int button) => Game.Run("call SettingPanelIOS(Clone) SettingPanel.OnClick " + button, "wait 0.5");

        [Fact]
        public void SettingsChangeTheGameAndHoldAfterARestart()
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1");
            var panel = SettingPanel.Instance;

            // Together these four buttons turn sound off, choose score mode 3 and card mode 3, and
            // flag a draw-mode change; the asserts do not tie each field to one button.
            Setting(3);
            Setting(2);
            Setting(7);
            Setting(4);
            Assert.False(CommonSetting.Instance.IsSound);
            Assert.Equal(3, CommonSetting.Instance.ScoreMode);
            Assert.Equal(3, GameData.Instance.cardMode);
            Assert.True(GameData.Instance.ChangeDrawMode);
            // Assert.Same requires the sound button to show the very sprite held in BtnSwitch[0],
            // not an equal copy.
            Assert.Same(panel.BtnSwitch[0], panel.BtnSound.image.sprite);
            var notify = CommonSetting.Instance.NotificationOpen;
            Setting(22);
            // Compared with the earlier value, so the test holds whichever way the flag started.
            Assert.NotEqual(notify, CommonSetting.Instance.NotificationOpen);

            var opened = new List<string>();
            Application.UrlOpened += opened.Add;
            Setting(12);
            Setting(18);
            Application.UrlOpened -= opened.Add;
            // Buttons 12 and 18 each open one link, and the first of the two is a mail link to
            // support.
            Assert.StartsWith("mailto:support@solitaire-help.example", opened[0]);
            Assert.Equal(2, opened.Count);

            Setting(0);
            Application.Quit();
            Game.Start();
            Assert.False(CommonSetting.Instance.IsSound);
            // After the restart Draw3 reads true, where before the restart only ChangeDrawMode had
            // been set.
            Assert.True(CommonSetting.Instance.Draw3);
            Assert.Equal(3, CommonSetting.Instance.ScoreMode);
        }

        [Fact]
        public void StatisticsShowTheRecordsAndResetThem()
        {
            Game.NewDataFolder();
            Game.Start();
            PlayerData.Instance.OneCardWonCounts = 3;
            PlayerData.Instance.OneCardPlayCounts = 5;
            PlayerData.Instance.OneCardBestStep = 97;
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1");
            Setting(1);
            var stats = StatisticsPanel.Instance;
            Assert.Equal("3 (75%)", stats.WonText1.text);
            Assert.Equal("97", stats.FewWinMoveText1.text);

            // Two statistics buttons pressed in a row reset the records, after which the won text
            // is a bare 0 with no percentage.
            Game.Run("call StatisticsPanel(Clone) StatisticsPanel.OnClick 1", "call StatisticsPanel(Clone) StatisticsPanel.OnClick 2", "wait 0.5");

            Assert.Equal("0", stats.WonText1.text);
            Assert.Equal(0, PlayerData.Instance.OneCardWonCounts);
        }

        [Fact]
        public void RulesAndHelpOpenAndClose()
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1");

            Setting(11);
            Assert.True(RulesPanel.Instance.gameObject.activeSelf);
            Game.Run("call RulesPanel(Clone) RulesPanel.OnClick 0", "wait 0.5");
            // Checked with == because a destroyed Unity object equals null only through Unity's
            // overloaded operator.
            Assert.True(RulesPanel.Instance == null);
            Setting(17);
            Assert.True(HelpPanel.Instance.gameObject.activeSelf);
            Game.Run("call HelpPanel(Clone) HelpPanel.OnClick 0", "wait 0.5");
            Assert.True(HelpPanel.Instance == null);
        }
    
        [Fact]
        public void StyleSetsTheBackgroundTheCardBackAndTheCardFaceOfEveryCard()
        {
            Game.NewDataFolder();
            var page = Game.Start();
            // The map button opens the style panel, and sub panel 1 lists the classic backgrounds.
            Game.Run("call Main NewGamePage.OnMapBtnRelease", "wait 1", "call StylePanel(Clone) StylePanel.ClickStyleSubPanels 1");

            Game.Run("tap StylePanel(Clone)/SubpanelParent/ClassicBgTemplate(Clone)/Items/Item4", "wait 0.5");
            Assert.Equal(4, CommonSetting.Instance.Background);
            // Item 4 gives a plain colour taken from GameConfig.BackgroundColor[4], while item 9
            // gives a sprite.
            Assert.Equal(Assets.Scripts.Data.GameConfig.BackgroundColor[4], page.GameBg.color);
            Game.Run("tap StylePanel(Clone)/SubpanelParent/ClassicBgTemplate(Clone)/Items/Item9", "wait 0.5");
            Assert.Equal("background_9", page.GameBg.sprite.name);

            Game.Run("call StylePanel(Clone) StylePanel.ClickStyleSubPanels 2", "tap StylePanel(Clone)/SubpanelParent/CardbackTemplate(Clone)/Items/Item5", "wait 0.5");
            Game.Run("call StylePanel(Clone) StylePanel.ClickStyleSubPanels 3", "tap StylePanel(Clone)/SubpanelParent/CardfaceTemplate(Clone)/Items/Item2", "wait 0.5");

            // Every card on the board: the dealt columns flattened, plus the stock list.
            var cards = page.DealCardsTotalList.SelectMany(c => c).Concat(page.washedCardsList).ToList();
            Assert.All(cards, c => Assert.Equal("bg_cardback_5", c.CardBackSprite.sprite.name));
            Assert.All(cards, c => Assert.StartsWith("standar_", c.CardBgSprite.sprite.name));
        }
    
        [Fact]
        public void LeftHandMirrorsTheStockAndFoundationsAndDropsStillLandOnTheColumns()
        {
            var page = Board.Deal(Board.WonByTaps);
            var stockX = Engine.Find("Main/Stock").transform.localPosition.x;
            // Swapping Content/Face for Back in the path of the last stock card makes the tap hit
            // its face-down back.
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", "tap " + Board.Path(page.washedCardsList.Last()).Replace("Content/Face", "Back"));

            Setting(14);
            // After the left-hand switch, the drawn card sits one open-card interval to the left
            // of openCardPos.
            Assert.Equal(page.openCardPos - new Vector3(page.opencardAreaIntervalX, 0, 0), Board.Card("Spade1").transform.localPosition);

            Assert.True(CommonSetting.Instance.LeftHand);
            // The stock moves to its mirror position, with its x negated.
            Assert.Equal(-stockX, Engine.Find("Main/Stock").transform.localPosition.x);
            Assert.Equal(300, Engine.Find("Main/Foundation0").transform.localPosition.x);
            Setting(0);
            // A drag of 100 units to the left must still drop Heart8 on column 4, under Club9.
            Board.Drag("Heart8", -100, 0);
            Assert.EndsWith("Club9,Heart8", Board.Column(4));
        }
    
        [Fact]
        public void TurningToLandscapeReLaysTheBoard()
        {
            Game.NewDataFolder();
            Game.Start();
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1");

            Setting(20);
            Setting(0);

            Assert.Equal(2, CommonSetting.Instance.ScreenOrientation);
            Assert.Equal(3, DeviceChange.orientation);
            // These foundation and column positions belong to the landscape layout that button 20
            // switches to.
            Assert.Equal(new Vector3(-535, 560 - 150, 0), Engine.Find("Main/Foundation1").transform.localPosition);
            Assert.Equal(515, Engine.Find("Main/Column3").transform.localPosition.y);
        }
    }
}
