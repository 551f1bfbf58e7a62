
/*
 * Runs the settings screen: it fades the curtains in and shows the panel. The close and account
 * buttons fade the fore curtain with a tag, and Mod turns that tag into a switch to "lobby" or
 * "account". The music and card-movement toggles change MainSettings' static flags, save each flag
 * as 1 or -1 and ask the panel to refresh.
 */
namespace Logic.Sevens
{
    public class Settings : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f);
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);
            DoGlobalEvent("on_settings_show");
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                case "close":
                    Close();
                    break;
                case "music":
                    SwitchMusic();
                    break;
                case "moves":
                    SwitchMoves();
                    break;
                case "account":
                    // The "curtain_account" tag is handled in Mod, which opens the account state.
                    DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "curtain_account");
                    break;
                    
            }
        }

        /// <summary>
        /// Handles the tags passed with the fore curtain in Close and in Button.
        /// </summary>
        public override void Mod(params object[] args)
        {
            if (args[0] as string == "curtain_back")
            {
                DoGlobalEvent("on_settings_hide");
                SetActiveLogic("lobby");
            }

            if (args[0] as string == "curtain_account")
            {
                DoGlobalEvent("on_settings_hide");
                SetActiveLogic("account");
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_curtain_back_set", 1f, 0f);
            DoGlobalEvent("on_button_enable");
        }

        private void Close()
        {
            DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "curtain_back");
        }

        private void SwitchMusic()
        {
            MainSettings.Music = !MainSettings.Music;
            // Saved as 1 for on and -1 for off rather than 0 and 1.
            SaveData.Set("music", MainSettings.Music ? 1 : -1);
            DoGlobalEvent("on_settings_refresh");
        }

        private void SwitchMoves()
        {
            // Cycles click to double click to moves and back to click. If none of the three flags
            // is set, no branch runs and all three are saved as -1.
            if (MainSettings.CardClick)
            {
                MainSettings.CardDoubleClick = true;
                MainSettings.CardClick = false;
                MainSettings.CardMoves = false;
            }
            else if (MainSettings.CardDoubleClick)
            {
                MainSettings.CardMoves = true;
                MainSettings.CardClick = false;
                MainSettings.CardDoubleClick = false;
            }
            else if (MainSettings.CardMoves)
            {
                MainSettings.CardClick = true;
                MainSettings.CardDoubleClick = false;
                MainSettings.CardMoves = false;
            }

            // Each of the three flags is saved under its own key, with the same 1 and -1 encoding.
            SaveData.Set("card_moves", MainSettings.CardMoves ? 1 : -1);
            SaveData.Set("card_click", MainSettings.CardClick ? 1 : -1);
            SaveData.Set("card_dclick", MainSettings.CardDoubleClick ? 1 : -1);
            DoGlobalEvent("on_settings_refresh");
        }
    }
}
