/*
 * Shows the records screen and lets the player set a name. OnEnter reads the saved name. With any
 * argument it goes straight to local records. Otherwise it fades the curtains in and shows local
 * records, or the name editor when no name is saved. The editor's "end_records_name" tag calls
 * CheckName, which saves the name, starts the socket and sends an RPC; a "response_ok" for
 * "set_username" then stores the server's name and shows local records. "global" moves to the
 * "top_score" state, and close or escape fades out before End returns to the lobby.
 */
using LitJson;

namespace Logic.Sevens
{
    public class Records : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            var name = SaveData.Get("my_name", string.Empty);

            DoGlobalEvent("on_records_show", name, Account);
            // Any argument at all skips the curtain setup and the name check.
            if (args.Length > 0)
            {
                DoGlobalEvent("on_records_local", true);
            }
            else
            {
                DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f);
                DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);

                // An empty saved name, the default from SaveData.Get, forces the name editor
                // first.
                if (name.Length > 0)
                {
                    DoGlobalEvent("on_records_local", true);
                }
                else
                {
                    DoGlobalEvent("on_records_edit_show", name);
                }
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                case "close":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "end_curtain_back");
                    break;

                case "global":
                    GetTop();
                    break;

                case "local":
                    DoGlobalEvent("on_records_local", true);
                    break;
            }
        }

        public override void Response(params object[] args)
        {
            // args[0] holds the status and args[1] the JSON payload.
            switch (args[0] as string)
            {
                case "response_ok":
                    ResponseOk(args[1] as JsonData);
                    break;

                case "response_error":
                    SetNameError(args[1] as JsonData);
                    break;
            }

            // Checked on every response, whatever the status above: a payload whose text is
            // "init_ok" also closes the editor and shows local records.
            if (args[1].ToString() == "init_ok")
            {
                DoGlobalEvent("on_records_edit_hide");
                DoGlobalEvent("on_records_local", true);
            }
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_curtain_back")
            {
                DoGlobalEvent("on_records_hide");
                SetActiveLogic("lobby");
            }

            if (args[0] as string == "end_records_name")
            {
                CheckName(args[1] as string);
            }
        }

        public override void OnExit(params object[] args)
        {
        }

        private void ResponseOk(JsonData data)
        {
            switch ((string)data["cmd"])
            {
                case "set_username":
                    {
                        UnityEngine.Debug.LogError("Ok");

                        // CheckName already stored the typed name; this overwrites "my_name" with
                        // the server's value and copies it to "username_save".
                        SaveData.Set("my_name", (string)data["username"]);
                        SaveData.Set("username_save", (string)data["username"]);
                        DoGlobalEvent("on_records_edit_hide");
                        DoGlobalEvent("on_records_local", true);

                        break;
                    }

                case "get_username":
                    break;
            }
        }

        private void CheckName(string name)
        {
            // The name is saved before the server confirms it.
            SaveData.Set("my_name", name);
            // The socket's hard_bit is turned on and the socket initialised before the loading
            // indicator and the RPC are sent.
            DoGlobalEvent("on_socket", "hard_bit", true);
            DoGlobalEvent("on_socket", "init");

            DoGlobalEvent("on_record_loading", true);
            DoGlobalEvent("on_rpc_set_name", name);
        }

        private void SetNameError(JsonData jsonData)
        {
            // Every error shows the same fixed text in the editor; the JSON payload is not read.
            DoGlobalEvent("on_records_edit_error", "Go to dick!!!");
        }

        private void GetTop()
        {
            // Local records are switched off before the top list is requested and the state
            // changes.
            DoGlobalEvent("on_records_local", false);
            DoGlobalEvent("on_records_gettop");
            SetActiveLogic("top_score");
        }
    }
}
