/*
 * Small shared helpers: one Random for every random pick and shuffle, list and log formatting, and
 * a language table loaded from a Resources text asset. Also an exception carrying JSON data, array
 * insertion and a thin PlayerPrefs wrapper for saved values. TextManager keeps one static table:
 * LoadLanguage replaces it, and GetString reads it, falling back to the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using SevensConsole;
using UnityEngine;

/// <summary>
/// Shared random source and small list helpers.
/// </summary>
public static class Utils
{
    /// <summary>
    /// One instance for the whole program, so picks and shuffles draw from the same sequence.
    /// </summary>
    public static readonly System.Random RandomValue = new System.Random();

    public static string ToString<T>(IEnumerable<T> items, string separator = ", ")
    {
        // A null list prints as null, as does each null item; JsonData items print as their JSON.
        return items == null ? "null" : string.Join(separator, items.Select(item => item == null ? "null"
            : item is JsonData ? (item as JsonData).ToJson() : item.ToString()));
    }

    /// <summary>
    /// Returns the default value for an empty list.
    /// </summary>
    public static T SelectRandom<T>(this IList<T> list)
    {
        // For a three-item list, Next(3) gives 0, 1 or 2.
        return list.Count == 0 ? default(T) : list[RandomValue.Next(list.Count)];
    }

    public static void ListShufle<T>(this IList<T> list)
    {
        // Fisher–Yates: each slot from the end is swapped with a random slot at or before it, so
        // every order is equally likely.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = RandomValue.Next(i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    public static List<T> CreateList<T>(params T[] items)
    {
        return new List<T>(items);
    }
}

/// <summary>
/// Debug with format strings.
/// </summary>
public static class DebugF
{
    public static void Log(string format, params object[] args)
    {
        // With no args the text is logged as it is, so braces in it are not read as format items.
        Debug.Log(args.Length == 0 ? format : string.Format(format, args));
    }

    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(args.Length == 0 ? format : string.Format(format, args));
    }
}

/// <summary>
/// The strings of the chosen language, read from a Resources text file of key=value lines.
/// </summary>
public static class TextManager
{
    private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

    public static void LoadLanguage(string name)
    {
        // Cleared first, so a missing file leaves no strings and GetString returns the keys.
        strings.Clear();
        var asset = Resources.Load<TextAsset>(name);
        if (asset == null)
        {
            Debug.LogError("TextManager: no language file " + name);
            return;
        }
        foreach (var line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            // Lines with no = or starting with one are skipped. The value keeps any later =, so a
            // line a=b=c gives key a the value b=c, and a repeated key keeps its last value.
            if (split > 0)
            {
                strings[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }

    /// <summary>
    /// A key with no value is returned as it is.
    /// </summary>
    public static string GetString(string key)
    {
        string value;
        // A null key returns null.
        return key != null && strings.TryGetValue(key, out value) ? value : key;
    }
}

public class AfJsonRpcException : Exception
{
    public AfJsonRpcException(JsonData jsonData)
    {
        JsonData = jsonData;
    }

    public JsonData JsonData { get; private set; }
}

namespace ru.evrevex.utils
{
    public static class U
    {
        /// <summary>
        /// Returns a new array one longer: Insert(["x"], "on_close", 0) gives ["on_close", "x"].
        /// </summary>
        public static T[] Insert<T>(T[] array, T item, int index)
        {
            var list = new List<T>(array);
            list.Insert(index, item);
            return list.ToArray();
        }
    }
}

namespace Logic.Sevens.Helper
{
    /// <summary>
    /// The game's saved values, kept in PlayerPrefs.
    /// </summary>
    public class GameSaveData
    {
        /// <summary>
        /// Host.End calls PlayerPrefs.Save, which writes the values set here.
        /// </summary>
        public string Get(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public int Get(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void Set(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void Set(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }
}
