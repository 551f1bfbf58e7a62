// Stand-in for the Facebook SDK: FB signs in the one local test account that env
// SEVENS_FB_ACCOUNT names ("id|first name|last name|avatar URL"), read when Login or API is
// called; unset or empty, Login leaves FB.IsLoggedIn false. API answers "/me" from that account.
// Callbacks run at once; nothing goes over the network.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod
    {
        GET
    }

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    /// <summary>
    /// null on success.
    /// </summary>
    public string Error { get; private set; }

    public override string ToString()
    {
        return "FBResult: " + (Error != null ? "error " + Error : Text);
    }
}

public static class FbDebug
{
    public static void Log(string message)
    {
        Debug.Log("FB: " + message);
    }
}

public static class FB
{
    private static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static bool IsInitialized { get; private set; }

    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get; private set; } = string.Empty;

    public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null, string authResponse = null)
    {
        IsInitialized = true;
        if (onInitComplete != null)
        {
            onInitComplete();
        }
    }

    /// <summary>
    /// Logs in the account of SEVENS_FB_ACCOUNT; without one the callback hears is_logged_in
    /// false and FB.IsLoggedIn stays false.
    /// </summary>
    public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
    {
        string[] account = Account();
        IsLoggedIn = account != null;
        UserId = account != null ? account[0] : string.Empty;
        if (account == null)
        {
            Debug.Log("Facebook: sign-in refused (SEVENS_FB_ACCOUNT is not set)");
        }
        string text = "{\"is_logged_in\":" + (IsLoggedIn ? "true" : "false") + ",\"user_id\":" + JsonSerializer.Serialize(UserId, json) + "}";
        if (callback != null)
        {
            callback(new FBResult(text, null));
        }
    }

    /// <summary>
    /// Answers "/me" (fields id, first_name, last_name, name, picture; id and name when none are
    /// asked for) from the logged-in account. Anything else, or no login, gives an Error.
    /// </summary>
    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        FBResult result = Answer(query ?? string.Empty);
        if (callback != null)
        {
            callback(result);
        }
    }

    private static FBResult Answer(string query)
    {
        string[] account = IsLoggedIn ? Account() : null;
        if (account == null)
        {
            return Failure("An active access token must be used to query information about the current user.");
        }
        string path = query;
        string fields = "id,name";
        int question = query.IndexOf('?');
        if (question >= 0)
        {
            path = query.Substring(0, question);
            foreach (string pair in query.Substring(question + 1).Split('&'))
            {
                if (pair.StartsWith("fields="))
                {
                    fields = Uri.UnescapeDataString(pair.Substring("fields=".Length));
                }
            }
        }
        if (path.Trim('/') != "me")
        {
            return Failure("Unsupported request: " + query);
        }
        List<string> members = new List<string>();
        foreach (string field in fields.Split(','))
        {
            switch (field.Trim())
            {
                case "id":
                    members.Add("\"id\":" + Json(account[0]));
                    break;
                case "first_name":
                    members.Add("\"first_name\":" + Json(account[1]));
                    break;
                case "last_name":
                    members.Add("\"last_name\":" + Json(account[2]));
                    break;
                case "name":
                    members.Add("\"name\":" + Json((account[1] + " " + account[2]).Trim()));
                    break;
                case "picture":
                    members.Add("\"picture\":{\"data\":{\"url\":" + Json(account[3]) + "}}");
                    break;
            }
        }
        return new FBResult("{" + string.Join(",", members) + "}", null);
    }

    private static FBResult Failure(string message)
    {
        return new FBResult("{\"error\":{\"message\":" + Json(message) + "}}", message);
    }

    /// <summary>
    /// Feeds post nothing: the post is only logged.
    /// </summary>
    public static void Feed(
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        Facebook.FacebookDelegate callback = null)
    {
        Debug.Log("FB.Feed: " + linkName + " " + link + " " + linkCaption + " " + linkDescription + " " + picture);
    }

    private static string Json(string value)
    {
        return JsonSerializer.Serialize(value ?? string.Empty, json);
    }

    /// <summary>
    /// id, first name, last name and avatar URL of SEVENS_FB_ACCOUNT, or null when it is unset.
    /// </summary>
    private static string[] Account()
    {
        string account = Environment.GetEnvironmentVariable("SEVENS_FB_ACCOUNT");
        if (string.IsNullOrWhiteSpace(account))
        {
            return null;
        }
        return (account + "|||").Split('|');
    }
}
