using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Component.Page;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solitaire.Tests
{
    /// <summary>Starts the game as the host does, on a data folder of the test's own.</summary>
    public static class Game
    {
        public static string TempFolder() => Path.Combine(Path.GetTempPath(), "solitaire-tests", Guid.NewGuid().ToString("N"));

        public static string NewDataFolder()
        {
            var dir = TempFolder();
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dir);
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Forget();
            return dir;
        }

        static Dictionary<FieldInfo, object> initialStatics;

        /// <summary>
        /// Drops what the last start left in memory, as a new start of the program would: the
        /// engine's scene, and the game's static fields, set back to their values before the first
        /// start.
        /// </summary>
        public static void Forget()
        {
            Engine.Reset();
            Engine.RethrowErrors = true;
            initialStatics ??= typeof(NewGamePage).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
        }

        /// <summary>Starts the program on the current data folder and runs it for some seconds.</summary>
        public static NewGamePage Start(float seconds = 5)
        {
            Forget();
            Host.MainScene.Load();
            Engine.RunSeconds(seconds);
            return NewGamePage.Instance;
        }

        public static string Run(params string[] commands) => string.Concat(commands.Select(Host.Program.Run));
    }
}
