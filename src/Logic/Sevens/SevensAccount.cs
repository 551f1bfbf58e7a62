/*
 * Runs the account screen, where the player signs in with a social network and is then registered
 * with the game server. OnEnter shows the panel and enables the login buttons, or shows a
 * connection error when offline. A login button raises the matching auth event, and End receives
 * its outcome. On success AuthorizationOk stores the identity, opens the socket with an init
 * request and starts a 4-second wait. Response handles the server reply. EndLateBind reports an
 * error only if no reply came before the wait ended. Close raises the curtain with a curtain_back
 * tag, and Mod reacts to that tag by hiding the panel and switching to the settings logic.
 */
using UnityEngine;
using System;
using com.playGenesis.VkUnityPlugin;
using GooglePlayGames;

namespace Logic.Sevens
{
    public class SevensAccount : SevensUnityLogicAdvanced, ILogic, IUnityLogic
    {
        private string cmdSend = string.Empty;

        int ReqCtr;
        /// <summary>
        /// sentBindReq is true from AuthorizationOk until an init reply or EndLateBind clears it;
        /// while it is set, the end of the wait counts as a timeout.
        /// </summary>
        bool gotResp, isCmdSend, sentBindReq;
        float dTime;

        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_account_show");
            DoGlobalEvent("on_curtain_back_set", 0.4f, 0.5f);
            DoGlobalEvent("on_curtain_fore_set", 0f, 1f);

            // The connection flag is read once on entry, so the set of buttons does not change
            // while the screen is open.
            if (MainSettings.internetConnectionActive)
            {
                DoGlobalEvent("on_btn_enable", "VkBtn", "FbBtn", "GglBtn", "TwBtn", "CloseAccountBtn", "CreateAccountBtn");
            }
            else
            {
                DoGlobalEvent("on_message_show", TextManager.GetString("Connection error, try again later!"));
                DoGlobalEvent("on_btn_enable", "OkAccountMessBtn");
            }
        }

        public override void Button(params object[] args)
        {
            DebugF.Log("SevensAccount. Plress button: \n" + Utils.ToString(args, "\n"));
            // The button id is the second argument. twitter and btn_CreateAccountBtn are matched
            // but do nothing, and unknown ids fall through silently.
            switch ((string)args[1])
            {
                case "vkontakte":
                    // All buttons are disabled before auth starts, so a second press cannot start
                    // another login. On failure only the message OK button is enabled again.
                    DoGlobalEvent("on_btn_disable");
                    DoGlobalEvent("on_auth_vk");
                    break;
                case "facebook":
                    DoGlobalEvent("on_btn_disable");
                    DoGlobalEvent("on_auth_fb");
                    break;
                case "google":
                    DoGlobalEvent("on_btn_disable");
                    DoGlobalEvent("on_auth_g+");
                    break;
                case "twitter":
                    break;
                case "btn_OkAccountMessBtn":
                case "escape":
                case "close_account":
                    Close();
                    break;
                case "btn_CreateAccountBtn":
                    break;
            }
        }

        public override void Mod(params object[] args)
        {
            if (args[0] as string == "curtain_back")
            {
                DoGlobalEvent("on_account_hide");
                SetActiveLogic("settings");
            }
        }

        public override void Response(params object[] args)
        {

            switch (args[1] as string)
            {
                case "init_ok":
                    sentBindReq = false;

                    // The reply is pipe-separated and needs at least five fields: index 3 is a
                    // name and index 4 an integer score. For example "a|b|c|Name|120" gives
                    // PvpScore 120.
                    string response = args [2] as string;
                    string[] fields = response.Split ('|');

                    // The server name only fills an empty local name, so a name set by social
                    // login is kept.
                    if (Controller.UserName.Length == 0 && fields [3].Length > 0) {
                        Controller.UserName = fields [3];
                    }

                    Controller.PvpScore = int.Parse (fields [4]);

                    Close ();
                    break;
                case "init_fail":
                    sentBindReq = false;
                    // The failed init turns the socket heartbeat off; the error message stays
                    // until the OK button is pressed.
                    DoGlobalEvent ("on_socket", "hard_bit", false);
                    DoGlobalEvent ("on_message_show", TextManager.GetString ("Something wrong. Please try again later"));
                    break;
            }
        }

        public override void End(params object[] args)
        {
            // args[0] selects the case and args[1] is the payload. The as cast leaves the payload
            // null when it is not an object array.
            object[] payload = args[1] as object[];
            switch ((string)args[0])
            {
                case "end_auth_ok":
                    AuthorizationOk(payload);
                    break;
                case "end_data_fail":
                case "end_auth_fail":
                    AuthorizationFail();
                    break;
                case "end_message_close":
                    DoGlobalEvent("on_message_hide");
                    break;
                case "end_late_bind":
                    EndLateBind();
                    break;
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_socket", "hard_bit", false);
            DoGlobalEvent("on_message_hide");
        }

        void AuthorizationOk(object[] paramsArgs)
        {
            // Payload order is user id, display name, AuthType, and an optional avatar URL at
            // index 3.
            Controller.UserID          = (string)paramsArgs[0];
            Controller.UserName        = (string)paramsArgs[1];
            Controller.AuthType        = (AuthType)paramsArgs[2];
            SaveData.Set("auth_type", (int)paramsArgs[2]);
            DebugF.LogError("SevensAccount.End - end_auth_ok: \n{0}\n{1}\n{2}\n{3}", Utils.ToString(paramsArgs), 
                            Controller.UserID, Controller.UserName, Controller.AuthType);
            // The heartbeat and queueing are switched on before init is sent; the init reply comes
            // back through Response.
            DoGlobalEvent("on_socket", "hard_bit", true);               
            DoGlobalEvent("on_socket_queue", true);
            DoGlobalEvent("on_socket", "init");
            if (paramsArgs.Length > 3) {
                Controller.UserAvatarUrl = (string)paramsArgs [3];
            }
          
            // sentBindReq is set after the wait starts, and an init reply clears it before
            // end_late_bind arrives.
            DoGlobalEvent("on_wait_pause", 4f, "end_late_bind");
            sentBindReq = true;
        }

        void AuthorizationFail()
        {
            DebugF.Log("Authorization Fail!");
            DoGlobalEvent("on_message_show", TextManager.GetString("Failed, try again later!"));
            DoGlobalEvent("on_btn_enable", "OkAccountMessBtn");
        }

        void EndLateBind() {
            // The flag is cleared in every case, so a second late-bind end does nothing.
            if (sentBindReq) {
                DoGlobalEvent("on_socket", "hard_bit", false);
                DoGlobalEvent("on_message_show", TextManager.GetString("Something wrong. Please try again later"));
            }
            sentBindReq = false;
        }

        void Close()
        {
            DoGlobalEvent("on_message_hide");
            // The first call carries the curtain_back tag that Mod uses to leave for settings.
            DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "curtain_back");
            DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f);
        }
    }
}
