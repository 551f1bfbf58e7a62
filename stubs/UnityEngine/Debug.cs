// Stand-in for the Unity engine: Debug, writing to standard error so that standard output stays
// the host's. Env SEVENS_QUIET=1 silences Log, LogWarning and LogError; exceptions still print.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static bool Quiet
        {
            get { return Environment.GetEnvironmentVariable("SEVENS_QUIET") == "1"; }
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(string prefix, object message)
        {
            if (!Quiet)
            {
                Console.Error.WriteLine(prefix + Text(message));
            }
        }

        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + Text(exception));
        }
    }
}
