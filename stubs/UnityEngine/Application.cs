// Stand-in for the Unity engine: Application, SystemLanguage, SystemInfo and Time. Quit() only
// raises a flag that the host reads; time is the game time that Engine advances.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Unknown = 42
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

        public static bool isEditor
        {
            get { return false; }
        }
    }

    public static class SystemInfo
    {
        private static string model;
        private static string uniqueIdentifier;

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

        /// <summary>
        /// A SHA-1 of the machine id (or of the machine name), in hex.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueIdentifier == null)
                {
                    string source = ReadFirstLine("/etc/machine-id") ?? Environment.MachineName;
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(source));
                    uniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return uniqueIdentifier;
            }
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

        /// <summary>
        /// Game time: the sum of the frames' deltas.
        /// </summary>
        public static float time
        {
            get { return (float)Engine.time; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.clock.Elapsed.TotalSeconds; }
        }

        public static int frameCount
        {
            get { return Engine.frame; }
        }
    }
}
