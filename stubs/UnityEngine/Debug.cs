// Stand-in for the Unity engine: UnityEngine.Debug, only the members the game calls.
using System;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
    }
}
