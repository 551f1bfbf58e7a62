/*
 * Holds shared static state for multiplayer sessions, such as the protocol, names, avatars and
 * outgoing commands. It also provides string helpers that convert to and from Base64 over the raw
 * bytes of the string's characters. The image helpers save and load files under the persistent
 * data path, adding a ".jpg" suffix when the name lacks one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

#pragma warning disable

public static class StaticHelpers
{
    public static string NetworkProtocol;

    public static string OpponentName;
    public static string MyName;
    public static bool FDRolled = false;

    public static Sprite MyAvatar;
    public static Sprite OppAvatar;
    public static Sprite DefaultAvatar;
    public static float BTDiscoveryTimeout = 120f;

    public static bool WasDCAtStart;

    public static Dictionary<int, string> OutCommands = new Dictionary<int, string>();

    public static bool SendResponse = false;

    public static bool IsBT
    {
        get
        {
            // True only when NetworkProtocol is exactly "bt".
            return NetworkProtocol == "bt";
        }
    }

    public static string ToBase64(this string str)
    {
		string strCopy = str;
		Debug.LogError(strCopy);
		// At most 40 characters are kept: a 50-character string becomes 40 characters, 80 bytes
		// and 108 Base64 characters.
		strCopy = strCopy.Length > 40 ? strCopy.Substring(0, 40) : strCopy;
        // Each char takes two bytes, copied in memory order rather than through a text encoding.
        var bytes = new byte[strCopy.Length * sizeof(char)];
        Buffer.BlockCopy(strCopy.ToCharArray(), 0, bytes, 0, bytes.Length);
        return Convert.ToBase64String(bytes);
    }

    public static string FromBase64(this string str)
    {
        var bytes = Convert.FromBase64String(str);
        // Reverses ToBase64 by turning every two bytes back into one char; characters cut off past
        // 40 are not restored.
        var chars = new char[bytes.Length / sizeof(char)];
        Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    public static void SaveTextureToFile(Texture2D texture, string filename)
    {
        try
        {
            string imgFile = Application.persistentDataPath + "/" + (filename.EndsWith(".jpg") ? filename : filename + ".jpg");
            // The data written is PNG-encoded even though the file name ends in .jpg;
            // Texture2D.LoadImage in the loaders accepts either format.
            File.WriteAllBytes(imgFile, texture.EncodeToPNG());
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static Sprite LoadTextureFromFile(string filename, Sprite defaultAvatar)
    {
        try
        {
            string imgFile = Application.persistentDataPath + "/" + (filename.EndsWith(".jpg") ? filename : filename + ".jpg");
            byte[] imgBytes = File.ReadAllBytes(imgFile);
            // The 200x200 size is a placeholder; LoadImage resizes the texture to the image's own
            // dimensions.
            var tex = new Texture2D(200, 200);
            tex.LoadImage(imgBytes);
            // The sprite covers the whole texture, with its pivot at the centre.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
        catch (DirectoryNotFoundException)
        {
            // Every failure, whatever the exception, returns the supplied default sprite.
            return defaultAvatar;
        }
        catch (FileNotFoundException)
        {
            return defaultAvatar;
        }
        catch (System.Exception)
        {
            return defaultAvatar;
        }
    }

    public static Texture2D TryLoadTextureFromFile(string filename)
    {
        try
        {
            string imgFile = Application.persistentDataPath + "/" + (filename.EndsWith(".jpg") ? filename : filename + ".jpg");
            byte[] imgBytes = File.ReadAllBytes(imgFile);
            Texture2D tex = new Texture2D(200, 200);
            tex.LoadImage(imgBytes);
            return tex;
        }
        catch (DirectoryNotFoundException)
        {
            // Unlike LoadTextureFromFile, this variant logs each failure and returns null.
            Debug.LogError("Directory " + Application.persistentDataPath + " Not Found");
            return null;
        }
        catch (FileNotFoundException)
        {
            Debug.LogError("File " + filename + " Not Found in " + Application.persistentDataPath + "/");
            return null;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }
}
