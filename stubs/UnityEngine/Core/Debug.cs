// Stand-in for Unity: Debug prints each message to standard output.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            // Unity marks warnings and errors by log type, not by a prefix.
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }
}
