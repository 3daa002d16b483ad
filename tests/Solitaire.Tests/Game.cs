using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solitaire.Tests
{
    /// <summary>A fresh data folder for each test, and a way to forget what was loaded from it.</summary>
    public static class Game
    {
        public static string NewDataFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "solitaire-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dir);
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Forget();
            return dir;
        }

        /// <summary>Drops the loaded saves and the engine's state, as a new start of the program would.</summary>
        public static void Forget()
        {
            Engine.Reset();
            foreach (var t in new[] { typeof(Assets.Scripts.Data.GameData), typeof(Assets.Scripts.Data.PlayerData), typeof(Assets.Scripts.Data.CommonSetting) })
                t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
