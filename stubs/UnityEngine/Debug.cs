// Stand-in for UnityEngine.Debug (writes to the console and keeps each line in Host.Logs) and Profiler (the managed heap).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static void Write(string level, object message)
        {
            string line = level + Convert.ToString(message);
            Host.Logs.Add(line);
            Console.WriteLine(line);
        }

        public static void Log(object message) { Write(string.Empty, message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)GC.GetTotalMemory(false); } }
    }
}
