using System;
using UnityEngine;

namespace UnityUtilities
{
    /// <summary>
    /// The utilities' log: messages go to the engine's log, errors formatted with their arguments.
    /// </summary>
    public static class Debugger
    {
        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void Error(string message, params object[] args)
        {
            UnityEngine.Debug.LogError(args.Length == 0 ? message : string.Format(message, args));
        }
    }
}
