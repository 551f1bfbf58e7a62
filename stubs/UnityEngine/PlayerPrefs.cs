// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written by Save() to
// "PlayerPrefs.txt" in Engine.DataPath, one key a line: type (s, i or f), key and value, split by
// tabs, with backslash, tab, CR and LF escaped so that any string round-trips. Loaded on first use
// and again whenever Engine.DataPath is set. As in Unity, a value is read back only as the type it
// was set as.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> values;

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    Load();
                }
                return values;
            }
        }

        /// <summary>
        /// Unity's PlayerPrefs has no such call; here it replaces the whole in-memory table with
        /// the file's contents, so values set but not yet saved are lost.
        /// </summary>
        internal static void Reload()
        {
            Load();
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? string.Empty;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Writes every value to the file (through a temporary file, then a rename). A failure is
        /// logged.
        /// </summary>
        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type;
                string value;
                if (pair.Value is int)
                {
                    type = "i";
                    value = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (pair.Value is float)
                {
                    type = "f";
                    value = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    value = (string)pair.Value;
                }
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            try
            {
                string file = Path.Combine(Engine.DataPath, FileName);
                string temporary = file + ".tmp";
                File.WriteAllText(temporary, text.ToString(), new UTF8Encoding(false));
                File.Move(temporary, file, true);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Load()
        {
            values = new Dictionary<string, object>();
            string file = Path.Combine(Engine.DataPath, FileName);
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string raw = Unescape(parts[2]);
                int i;
                float f;
                switch (parts[0])
                {
                    case "s":
                        values[key] = raw;
                        break;
                    case "i":
                        if (int.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        {
                            values[key] = i;
                        }
                        break;
                    case "f":
                        if (float.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                        {
                            values[key] = f;
                        }
                        break;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 == s.Length)
                {
                    result.Append(c);
                    continue;
                }
                char next = s[++i];
                switch (next)
                {
                    case 't':
                        result.Append('\t');
                        break;
                    case 'r':
                        result.Append('\r');
                        break;
                    case 'n':
                        result.Append('\n');
                        break;
                    default:
                        result.Append(next);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
