// Stand-in for the Unity engine: Application, SystemLanguage, SystemInfo and Time. Quit() only
// raises a flag that the host reads; Time.deltaTime is the game time that Engine advances a frame by.
using System;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit(); the host reads it and ends. Engine.Reset clears it.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public static void Quit()
        {
            QuitRequested = true;
        }

        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        /// <summary>
        /// Russian when env LANG starts with "ru", else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                return lang.StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;
            }
        }
    }

    public static class SystemInfo
    {
        private static string model;

        /// <summary>
        /// The machine's product name from DMI, or "PC".
        /// </summary>
        public static string deviceModel
        {
            get
            {
                if (model == null)
                {
                    model = ReadFirstLine("/sys/class/dmi/id/product_name") ?? "PC";
                }
                return model;
            }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        private static string ReadFirstLine(string path)
        {
            try
            {
                string line = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
                return string.IsNullOrEmpty(line) ? null : line;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Engine.Delta during a frame (0 before the first).
        /// </summary>
        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }
    }
}
