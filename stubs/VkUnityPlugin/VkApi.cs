// Stand-in for the VK plug-in (com.playGenesis.VkUnityPlugin): VkApi signs in the one local test
// account that env SEVENS_VK_ACCOUNT names ("id|first name|last name|avatar URL"), read when
// openDialogForlogin or Call is used; unset or empty, sign-in fails. Events come a frame later, on
// the main thread, from coroutines. Call never goes over the network: it builds VK's answer from
// the account (users.get) or an error.
using System;
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public enum VkApiMethods
    {
        users_get,
        wall_post
    }

    public class VKToken
    {
        public string user_id = string.Empty;
        public string access_token = string.Empty;
    }

    public class AuthState
    {
        public bool autherrorHappened;
    }

    public class VKAuthStateArgs : EventArgs
    {
        public AuthState astate;
    }

    public class VkResponseArgs : EventArgs
    {
        public VkApiMethods method;
        public string response;
    }

    public class DialogStateArgs : EventArgs
    {
        public bool isDialogOpened;
    }

    /// <summary>
    /// VK's error object as LitJson maps it: {"error":{"error_code":5,"error_msg":"..."}}. A
    /// successful answer has no "error", so error stays null.
    /// </summary>
    public class ErrorContainer
    {
        public VkError error;
    }

    public class VkError
    {
        public int error_code;
        public string error_msg;
    }

    public class VkApi : MonoBehaviour
    {
        private static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static int lastPostId;

        public static VKToken currentToken = new VKToken();

        public event EventHandler<VKAuthStateArgs> VkAuthStateChanged;

        public event EventHandler<VkResponseArgs> VkResponseRecieved;

        public event EventHandler<DialogStateArgs> VkDialogStateChanged;

        /// <summary>
        /// True when a token was given to the account that SEVENS_VK_ACCOUNT names now.
        /// </summary>
        public bool isValidToken()
        {
            string[] account = Account();
            return account != null && !string.IsNullOrEmpty(currentToken.access_token) && currentToken.user_id == account[0];
        }

        /// <summary>
        /// A frame later: the dialog opens, the sign-in succeeds (a token for the account) or
        /// fails, and the dialog closes.
        /// </summary>
        public void openDialogForlogin()
        {
            StartCoroutine(Login(Account()));
        }

        private IEnumerator Login(string[] account)
        {
            yield return null;
            Raise(VkDialogStateChanged, new DialogStateArgs { isDialogOpened = true });
            if (account != null)
            {
                currentToken = new VKToken { user_id = account[0], access_token = Guid.NewGuid().ToString("N") };
            }
            else
            {
                Debug.Log("VK: sign-in refused (SEVENS_VK_ACCOUNT is not set)");
            }
            Raise(VkAuthStateChanged, new VKAuthStateArgs { astate = new AuthState { autherrorHappened = account == null } });
            Raise(VkDialogStateChanged, new DialogStateArgs { isDialogOpened = false });
        }

        /// <summary>
        /// A frame later raises VkResponseRecieved with VK's JSON answer: for users_get the
        /// account's id, names and photo_200; for wall_post a new post id; without a valid token,
        /// VK's authorization error. The url is not fetched.
        /// </summary>
        public IEnumerator Call(string url, VkApiMethods method)
        {
            string[] account = Account();
            bool signedIn = account != null && isValidToken();
            yield return null;
            string response;
            if (!signedIn)
            {
                response = "{\"error\":{\"error_code\":5,\"error_msg\":\"User authorization failed: no valid access_token.\"}}";
            }
            else if (method == VkApiMethods.users_get)
            {
                long number;
                string id = long.TryParse(account[0], out number) ? number.ToString() : Json(account[0]);
                response = "{\"response\":[{\"id\":" + id
                    + ",\"first_name\":" + Json(account[1])
                    + ",\"last_name\":" + Json(account[2])
                    + ",\"photo_200\":" + Json(account[3]) + "}]}";
            }
            else
            {
                response = "{\"response\":{\"post_id\":" + (++lastPostId) + "}}";
            }
            Raise(VkResponseRecieved, new VkResponseArgs { method = method, response = response });
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private static string Json(string value)
        {
            return JsonSerializer.Serialize(value ?? string.Empty, json);
        }

        /// <summary>
        /// id, first name, last name and avatar URL of SEVENS_VK_ACCOUNT, or null when unset.
        /// </summary>
        private static string[] Account()
        {
            string account = Environment.GetEnvironmentVariable("SEVENS_VK_ACCOUNT");
            if (string.IsNullOrWhiteSpace(account))
            {
                return null;
            }
            return (account + "|||").Split('|');
        }
    }
}
