/*
 * Checks the world-map tasks, themes, achievements and login streak, using a GameServer.Server on
 * a temp folder where the server config or clock is needed. Tests that use the server set
 * GAME_SERVER before Game.Start. The first test then clears it and starts again to show that the
 * downloaded themes still load from the cache. Another test deals a known winning deal, sets task
 * and achievement progress one step short, and wins to see the unlocks and panels.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine;
using Xunit;

namespace Solitaire.Tests
{
    public class WorldmapTests
    {
        [Fact]
        public void TheServerConfigAddsTasksWhoseThemesAreDownloadedAndCachedForOfflineStarts()
        {
            using var server = new GameServer.Server(0, Game.TempFolder());
            Game.NewDataFolder();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            var page = Game.Start(8);

            var map = WorldmapManager.Instance;
            // The server config brings the task list to seven, with theme resources 5 and 6
            // present.
            Assert.Equal(7, map.TaskItemList.Count);
            Assert.True(map.CheckThemeResource(5) && map.CheckThemeResource(6));
            Assert.Equal("Location 1", map.LocationNameDict[0]);
            Assert.Equal("Location 7", map.LocationNameDict[6]);
            Assert.Equal(3, ServerConfig.Instance.NoAdGameTime);

            Game.Run("call Main NewGamePage.OnMapBtnRelease", "wait 1");
            var items = StylePanel.Instance.WorldmapSubpanel.LocationBgItemList;
            Assert.Equal(7, items.Count);
            // Clicking the seventh location sets background 2006 and shows its theme sprite.
            items[6].mapBtn.onClick.Invoke();
            Engine.RunSeconds(1);
            Assert.Equal(2006, CommonSetting.Instance.Background);
            Assert.Equal("Worldmap_6_v", page.GameBg.sprite.name);

            Application.Quit();
            // Cleared before restarting, so the theme must now come from the cached copy.
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            page = Game.Start();
            Game.Run("call Main NewGamePage.OnMapBtnRelease", "wait 1");
            items = StylePanel.Instance.WorldmapSubpanel.LocationBgItemList;
            Assert.Equal(7, items.Count);
            items[6].mapBtn.onClick.Invoke();
            Engine.RunSeconds(1);
            Assert.Equal("Worldmap_6_v", page.GameBg.sprite.name);
        }

        [Fact]
        public void WinsAdvanceTheTaskAndTheAchievementsWhichUnlockWithTheirPanels()
        {
            var page = Board.Deal(Board.WonByTaps);
            // Both are set one step short, so a single win completes task 0 and achievement 0.
            PlayerData.Instance.CurTaskProcessValue = 2;
            PlayerData.Instance.ArchieveProcessList[0] = 9;

            Board.WinByTaps();

            Assert.Equal(1, PlayerData.Instance.CurTaskIndex);
            Assert.True(PlayerData.Instance.ArchieveUnlockedList[0]);
            Assert.Equal(1, PlayerData.Instance.ArchieveProcessList[1]);
            Assert.Equal(new[] { 0, 1 }, PlayerData.Instance.ArchieveProcessList.GetRange(2, 2));
            Assert.NotNull(Engine.Find("TopCanvas/TaskCompletePanel(Clone)"));
            var task = Engine.Find("TopCanvas/TaskCompletePanel(Clone)").GetComponent<TaskCompletePanel>();
            Assert.Equal("Location 1", task.LocationNameText_V.text);
            Game.Run("tap TopCanvas/TaskCompletePanel(Clone)/btnPreview", "wait 0.5");
            Assert.Equal("modern_s1", task.PreviewItem.PreviewCardImg[0].sprite.name);
            // Setting the previewed theme makes it the background, stored as 2000.
            Game.Run("tap TopCanvas/TaskCompletePanel(Clone)/Preview/btnSet", "wait 1");
            Assert.Equal(2000, CommonSetting.Instance.Background);

            Application.Quit();
            Game.Start();
            Game.Run("call Main NewGamePage.OnSettingRelease", "wait 1", "call SettingPanelIOS(Clone) SettingPanel.OnClick 23", "wait 1");
            // After a restart the achievement panel shows one item for each entry in
            // ArchieveItems.
            Assert.Equal(ArchieveData.ArchieveItems.Length, AchievementPanelItems());
        }

        [Fact]
        public void PlayingOnDaysInARowAdvancesTheLoginTaskAndAMissedDayStartsItAgain()
        {
            using var server = new GameServer.Server(0, Game.TempFolder());
            Game.NewDataFolder();
            Environment.SetEnvironmentVariable("GAME_SERVER", server.Address);
            // ClearCachedData makes .NET read TZ again, so local time is in another zone while the
            // server clock syncs; the finally restores both.
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                Game.Start(8);
                Assert.True(TimeManager.Init.Sync);
                Assert.InRange((TimeManager.Init.Now() - DateTime.Now).TotalMinutes, -1, 1);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", null);
                TimeZoneInfo.ClearCachedData();
            }
            PlayerData.Instance.CurTaskIndex = 6;
            PlayerData.Instance.CurTaskProcessValue = 1;

            // An open date of yesterday continues the streak, so progress goes from 1 to 2.
            GameData.Instance.OpenDateTime = DateTime.Now.Date.AddDays(-1);
            Game.Run("pause", "resume", "wait 1");
            Assert.Equal(2, PlayerData.Instance.CurTaskProcessValue);

            // An open date three days back breaks the streak, and progress restarts at 1.
            GameData.Instance.OpenDateTime = DateTime.Now.Date.AddDays(-3);
            Game.Run("pause", "resume", "wait 1");
            Assert.Equal(1, PlayerData.Instance.CurTaskProcessValue);
        }

        /// <summary>
        /// Counts the ArchieveUIItem components that FindObjectsOfType finds, which by default
        /// skips inactive objects.
        /// </summary>
        static int AchievementPanelItems() => UnityEngine.Object.FindObjectsOfType<ArchieveUIItem>().Length;
    }
}
