/*
 * Links four sign-in services to the game logic: VK, Facebook, Google Play Games and Game Center.
 * Each reports back through OnResult as EventAuthed (id, display name, AuthType, optional avatar
 * URL), EventAuthedFAILED or EventGetDataFAILED. Start finds the API components, attaches their
 * handlers and hooks the downloader, which turns "avatar" downloads into the player's avatar
 * sprite and a saved file. For VK, AuthenticateVK either opens a login dialog or goes straight to
 * VkGetUserData, whose users.get reply produces the result. For Facebook, a pipe-separated auth
 * status first triggers a user-data request, and the second status produces the result. Google and
 * Game Center authenticate through their platform callbacks, and Google polls for its avatar
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.playGenesis.VkUnityPlugin;
using LitJson;
using Facebook.MiniJSON;
using GooglePlayGames;

using System.Collections;

public class SocialAuthController : GameComponent, IGameComponent
{
    private string friendsName = string.Empty;
    public com.playGenesis.VkUnityPlugin.VkApi vkapi;
    public FbApi fbapi;

    public Downloader downl;

    /// <summary>
    /// vkAuthOk records a valid VK token or successful login. vks records the current VK request,
    /// so that closing the dialog counts as failure only during auth.
    /// </summary>
    private bool vkAuthOk;
    private bool vkDataOk;

    private vkState vks;

    void Start()
    {
        // Fields set in the inspector are kept; otherwise the components are looked up by the
        // scene object names VkApi and FbApi, which must exist.
        if (vkapi == null)
        {
            vkapi = GameObject.Find("VkApi").GetComponent<VkApi>();
        }

        if (fbapi == null)
        {
            fbapi = GameObject.Find("FbApi").GetComponent<FbApi>();
        }

        if (null == downl)
        {
            downl = GetComponent<Downloader>();
        }

        // Handlers are attached only here, so results raised before Start runs reach no handler.
        vkapi.VkAuthStateChanged += HandleVkAuthStateChanged;
        vkapi.VkResponseRecieved += HandleVkResponseRecieved;
        vkapi.VkDialogStateChanged += HandleVkDialogStateChanged;

        fbapi.FbAuthStateChanged += HandleFbAuthStateChanged;

        vkAuthOk = false;
        vkDataOk = false;

        // The handler runs for every download but uses only error-free ones whose request code
        // starts with avatar. The texture is turned into a full-size, centre-pivot sprite and also
        // saved as myava.
        downl.DownloadFinished += delegate(object s1, DownloaderArgs e1)
        {
            if (String.IsNullOrEmpty(e1.www.error))
            {
                if (e1.reqcode.StartsWith("avatar"))
                {
                    DebugF.Log("SocialAuthController.DownloadFinished ()\nURL\t: {0}\nT==N\t:{1} ", e1.www.url, (null == e1.www.texture));

                    if (null != e1.www.texture)
                    {                        
                        StaticHelpers.MyAvatar = Sprite.Create(e1.www.texture, new Rect(0, 0, e1.www.texture.width, e1.www.texture.height), new Vector2(0.5f, 0.5f));

                        #region StaticHelpers.SaveTextureToFile (e1.www.texture, "myava");
                        StaticHelpers.SaveTextureToFile(e1.www.texture, "myava");
                        #endregion
                    }
                }
            }
        };
    }

    public override event DLogicEvent OnResult;

    /// <summary>
    /// Receives every VK call made through vkapi. Only a users_get response with no error counts as
    /// success; a users_get with no response fails here, one with an error fails in
    /// doesResponseContainError, and other calls, wall.post included, report nothing.
    /// </summary>
    private void HandleVkResponseRecieved(object sender, VkResponseArgs e)
    {
        Debug.Log(e.method);
        Debug.Log(e.response);
        if (e.method == VkApiMethods.users_get && e.response != null && !doesResponseContainError(e.response))
        {
            Debug.Log(" -- > " +e.response);
            // The expected shape is {"response":[{id, first_name, last_name, photo_200}]}, and
            // only the first user is read. Backslashes are removed from the URL, so escaped \/
            // becomes /.
            var dict = Json.Deserialize(e.response) as Dictionary<string,object>;
            friendsName += dict["response"];
            var users = (List<object>)dict["response"];
            friendsName += users [0];
            var VkData = users [0] as Dictionary<string, object>;
            string myURL = VkData["photo_200"].ToString().Replace("\\", string.Empty);
            Debug.LogError("VK >> id = " + VkData["id"].ToString() + " first name = " + VkData["first_name"].ToString() + " last name = " + VkData["last_name"].ToString() + " avatar url = " + myURL);
            // The stored record joins id, first name, last name and the unstripped photo_200 with
            // pipes.
            PlayerPrefs.SetString("vk_user_info", VkData["id"].ToString() + "|" + VkData["first_name"].ToString() + "|" + VkData["last_name"].ToString() + "|" + VkData["photo_200"].ToString());
            PlayerPrefs.Save();
            string request = "avatar";
            if (!String.IsNullOrEmpty(myURL))
            {
                downl.download(myURL, request);
            }
            vkDataOk = true;
            // The display name is first and last name joined by a space. The avatar argument is
            // the raw photo_200, not the stripped URL used for the download.
            OnResult(this, new LogicEventArgs("EventAuthed", VkData["id"].ToString(), VkData["first_name"].ToString() + " " + VkData["last_name"].ToString(), AuthType.VK, VkData["photo_200"].ToString()));
        } else if (e.method == VkApiMethods.users_get && e.response == null) {
            Debug.LogError("VK >> GET USER DATA FAILED");
            OnResult(this, new LogicEventArgs("EventGetDataFAILED"));
        }
    }

    private void HandleVkDialogStateChanged(object sender, DialogStateArgs e)
    {
        // Opening the dialog is ignored; only its closing is checked.
        if (e.isDialogOpened)
        {
        }
        else if ((vks == vkState.auth) && !vkAuthOk)
        {
            Debug.LogError("VK >> HandleVkDialogStateChanged");
            OnResult(this, new LogicEventArgs("EventAuthedFAILED"));
        }
    }

    private void HandleFbAuthStateChanged(object sender, string e)
    {
        // The status reads stage|result|fields. For example, "get_user_data|ok|42|First|Last|pic"
        // gives EventAuthed with id "42", name "First Last", AuthType FB and avatar "pic".
        string[] fbStatus = e.Split('|');

        switch (fbStatus[0])
        {
            case "auth":
                if (fbStatus[1] == "ok")
                {
                    Debug.LogError("FB AUTH OK");
                    // A successful login only starts the data request; EventAuthed follows from
                    // the get_user_data status.
                    fbapi.GetUserData();
                } else {
                    Debug.LogError("FB AUTH FAILED");
                    OnResult(this, new LogicEventArgs("EventAuthedFAILED"));
                }
                break;
            case "get_user_data":
                if (fbStatus[1] == "ok")
                {
                    Debug.LogError("FB >> id = " + fbStatus[2] + " first name = " + fbStatus[3] + " last name = " + fbStatus[4]);
                    friendsName += "FB >> id = " + fbStatus[2] + " first name = " + fbStatus[3] + " last name = " + fbStatus[4];
                    PlayerPrefs.SetString("fb_user_info", fbStatus[2] + "|" + fbStatus[3] + "|" + fbStatus[4] + "|" + fbStatus[5]);
                    PlayerPrefs.Save();
                    
                    string myURL = fbStatus[5].Replace("\\", string.Empty);
                    string request = "avatar";
                    if (!String.IsNullOrEmpty(myURL))
                    {
                        downl.download(myURL, request);
                    }

                    OnResult(this, new LogicEventArgs("EventAuthed", fbStatus[2], fbStatus[3] + " " + fbStatus[4], AuthType.FB, fbStatus[5]));
                } else {
                    Debug.LogError("FB GET USER DATA FAILED");
                    OnResult(this, new LogicEventArgs("EventGetDataFAILED"));
                }
                break;
        }
    }

    #region Social Methods
    private void HandleVkAuthStateChanged(object sender, VKAuthStateArgs e)
    {
        Debug.Log(e.astate.autherrorHappened);
        if (!e.astate.autherrorHappened)
        {
            Debug.Log("VK AUTH OK");
            vkAuthOk = true;
            VkGetUserData();
        }
        else
        {
            Debug.Log("VK AUTH FAILED");
            OnResult(this, new LogicEventArgs("EventAuthedFAILED"));
        }
    }

    private void VkGetUserData()
    {
        // Moving vks off auth means a dialog closing after this point is not reported as failure.
        vks = vkState.getData;
        vkDataOk = false;

        Debug.Log("USER ID = " + VkApi.currentToken.user_id);

        // Requests users.get for the token's user with the photo_200 field at API version 5.28.
        // The reply returns through HandleVkResponseRecieved tagged users_get.
        string vkapicommand = "https://api.vk.com/method/users.get?user_id=" + VkApi.currentToken.user_id + "&fields=photo_200&v=5.28&access_token=" + VkApi.currentToken.access_token;
        StartCoroutine(vkapi.Call(vkapicommand, VkApiMethods.users_get));
    }

    private void Update()
    {
    }

    public void ShareFB()
    {
        fbapi.Share();
    }
    
    public void ShareVK()
    {
        vks = vkState.wallPost;
        
        string userid = "50988178";

        string message = "Зарики кидаем - выигрыш получаем!";
        string myUrl = "https://social.example/nardi";
        
        // Posts to the current user's own wall with a text message, plus attachments of one photo
        // and one link.
        string vkapicommand = "https://api.vk.com/method/wall.post?owner_id=" + VkApi.currentToken.user_id +
                              "&message=" + message + // message to post
                              "&attachments=" + "photo-" + userid + "_364746745" + "," + myUrl +  // image
                              "&v=5.28&access_token=" + VkApi.currentToken.access_token;

        StartCoroutine(vkapi.Call(vkapicommand, VkApiMethods.wall_post));
    }

    public void OnAuthenticate(string social)
    {
    }

    public void AuthenticateVK(params object[] args)
    {
        vks = vkState.auth;
        // A valid token skips the dialog; otherwise the outcome arrives through
        // HandleVkAuthStateChanged, or through HandleVkDialogStateChanged if the dialog closes.
        if (!vkapi.isValidToken())
        {
            vkapi.openDialogForlogin();
            vkAuthOk = false;
        }
        else
        {
            Debug.Log("VK >> AUTH VALID");
            vkAuthOk = true;
            VkGetUserData();
        }
    }

    public void AuthenticateFB(params object[] args)
    {
        if (!FB.IsLoggedIn)
        {
            fbapi.openDialogForlogin();
        } else {
            fbapi.loginOnFb();
        }
    }
    public void AuthenticateGPlus(params object[] args)
    {
        InitSocial();
    }
    public void AuthenticateGameCenter(params object[] args)
    {
        InitGC();
    }

    private bool doesResponseContainError(string resp) {
        Debug.Log("doesResponseContainError" + resp);
        // The reply is parsed with LitJson into ErrorContainer. An error object with a non-empty
        // code raises EventGetDataFAILED here and then returns true.
        ErrorContainer error = JsonMapper.ToObject<ErrorContainer>(resp);
        if (error.error != null)
        {
            if (!string.IsNullOrEmpty(error.error.error_code.ToString())) {
                Debug.Log("HeyHey" + error.error.error_code +  " " + error.error.error_msg);
                OnResult(this, new LogicEventArgs("EventGetDataFAILED"));
                return true;
            }
        }
        return false;
    }

    private enum vkState {
        auth,
        getData,
        wallPost
    }

    private void InitSocial()
    {
        // On success the stored avatar URL is cleared and the default avatar is shown. EventAuthed
        // is sent at once without an avatar URL, and KeepCheckingAvatar replaces the avatar later
        // if an image appears.
        PlayGamesPlatform.Instance.Authenticate(successAuthenticate =>
            {
                if (successAuthenticate)
                {
                    var user = PlayGamesPlatform.Instance.localUser;
                    var username = user.userName;
                    var uid = user.id;
                    PlayerPrefs.SetString("useravatarurl", string.Empty);
                    StaticHelpers.MyAvatar = StaticHelpers.DefaultAvatar;
                    StartCoroutine("KeepCheckingAvatar");
					OnResult(this, new LogicEventArgs("EventAuthed", uid, username, AuthType.Google));
                }
                else
                {
					OnResult(this, new LogicEventArgs("EventAuthedFAILED"));
                }
            });
    }

    private IEnumerator KeepCheckingAvatar()
    {
        // Ten seconds in steps of 0.2 gives about 50 checks. If no image appears, the default
        // avatar stays and the stored URL remains empty.
        float secondsOfTrying = 10.0f;
        float secondsPerAttempt = 0.2f;

        while (secondsOfTrying > 0f)
        {
            if(PlayGamesPlatform.Instance.localUser.image != null)
            {
                var image = PlayGamesPlatform.Instance.localUser.image;
                var url = PlayGamesPlatform.Instance.GetUserImageUrl();

                // Once the image exists, its URL is stored, the sprite is set and the file is
                // saved, and the loop ends at the first success.
                PlayerPrefs.SetString("useravatarurl", url);
                Debug.LogError("KeepCheckingAvatar --> " + url);
                StaticHelpers.MyAvatar = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
                #region StaticHelpers.SaveTextureToFile (image, "myava");
                StaticHelpers.SaveTextureToFile(image, "myava");
                #endregion
                break;
            } else {
                secondsOfTrying -= secondsPerAttempt;
                yield return new WaitForSeconds(secondsPerAttempt);
            }
        }
    }

    private void InitGC()
    {
        // Game Center uses the avatar only if an image is already present, with no polling, and
        // sends EventAuthed without an avatar URL.
        Social.Active.localUser.Authenticate(successAuthenticate =>
            {
                Debug.Log("GC successAuthenticate: " + successAuthenticate);
                if (successAuthenticate)
                {
                    var username = Social.localUser.userName;
                    var uid = Social.localUser.id;
                    var image = Social.localUser.image;

                    if (null != image)
                    {
                        StaticHelpers.MyAvatar = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));

                        #region StaticHelpers.SaveTextureToFile (image, "myava");
                        StaticHelpers.SaveTextureToFile(image, "myava");
                        #endregion
                    }
                    OnResult(this, new LogicEventArgs("EventAuthed", uid, username, AuthType.GC));
                }
                else
                {
                    OnResult(this, new LogicEventArgs("EventAuthedFAILED"));
                }
            });
    }
    #endregion
}
