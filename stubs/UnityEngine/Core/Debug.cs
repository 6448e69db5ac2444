// Stand-in for the Unity engine (UnityEngine): Debug, writing the log to standard error (stdout stays the example's).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }
}
