// Stands in for the Unity engine: UnityEngine.Debug. Log prints to standard output only
// when the environment variable GAME_DEBUG_LOG is set; errors and exceptions go to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static bool Verbose { get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DEBUG_LOG")); } }

        public static void Log(object message)
        {
            if (Verbose) Console.Out.WriteLine(message);
        }

        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
