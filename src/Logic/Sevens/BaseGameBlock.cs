/*
 * Shared base for in-game blocks that runs the pause menu. Menu-button mods and the escape key
 * open or close the menu, and its buttons exit to the lobby, toggle music or restart. Exit and
 * restart first start a curtain animation and act only when its end event comes back through End,
 * so each of them spans two calls. IsWait lives on the controller, so a menu opened in one block
 * is seen by the next. IsRestart tells subclasses that a menu close came from a restart and should
 * not resume their own work.
 */
namespace Logic.Sevens
{
    public abstract class BaseGameBlock : SevensUnityLogicAdvanced
    {
        protected BaseGameBlock()
        {

        }

        /// <summary>
        /// Kept on the controller, so every game block sees the one menu's state.
        /// </summary>
        public bool IsWait
        {
            get { return Controller.IsMenuOpen; }
            set { Controller.IsMenuOpen = value; }
        }

        /// <summary>
        /// Set false whenever the menu opens and true by Restart and GotoLobby; StartTournament
        /// reads it on end_menu_close to decide whether to resume dealing.
        /// </summary>
        public bool IsRestart { get; set; }

        public override void Mod(params object[] args)
        {
            // Only the menu_button mod is handled, and args[1] then holds the button name.
            if (args[0] as string == "menu_button")
            {
                this.ButtonMenu(args[1] as string);
            }
        }
         
        public override void Button(params object[] args)
        {
            // The key name comes from args[1], and every key except escape is ignored here, so
            // subclasses handle their own buttons before calling this.
            if (args[1] as string == "escape")
            {
                this.Switcher();
            }
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_exit":
                    GotoLobby();
                    break;
                case "end_music":
                    SwitchMusic();
                    break;
                case "end_restart":
                    Restart();
                    break;
            }
        }

        private void ButtonMenu(string nameButton)
        {
            switch (nameButton)
            {
                case "exit":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 1f, "end_exit");
                    break;
                case "music":
                    SwitchMusic();
                    break;
                case "restart":
                    // Restart acts only while MManager is null; otherwise the button does nothing.
                    if (MManager == null)
                    {
                        DoGlobalEvent("on_curtain_fore_set", 1f, 1f, "end_restart");
                    }
                    break;
                case "close":
                    HideMenu();
                    break;
                case "escape":
                    this.Switcher();
                    break;
                case "menu":
                    ShowMenu();
                    break;
            }
        }

        private void ShowMenu()
        {
            // Sets IsWait to true and, because the assignment yields true, sets IsRestart to
            // false.
            IsRestart = !(IsWait = true);
            DoGlobalEvent("on_game_menu_show");
            DoGlobalEvent("on_curtain_back_set", 0.7f, 0.7f);
        }

        private void HideMenu()
        {
            this.IsWait = false;
            DoGlobalEvent("on_game_menu_hide");
            // The curtain's end event end_menu_close lets the active block resume whatever the
            // menu held up.
            DoGlobalEvent("on_curtain_back_set", 0f, 0.7f, "end_menu_close");
        }

        protected virtual void GotoLobby()
        {
            DoGlobalEvent("on_curtain_back_set", 1f, 0f);
            IsRestart = true;
            IsWait = false;
            DoGlobalEvent("on_game_menu_hide");
            SetActiveLogic("lobby");
            DoGlobalEvent("on_admob_show");
            // Clearing both sync entries drops the snapshot MainBlock saves before each turn, so a
            // game that was left is not restored.
            SaveData.Set("sync_game", string.Empty);
            SaveData.Set("sync_account", string.Empty);
        }

        private void SwitchMusic()
        {
            MainSettings.Music = !MainSettings.Music;
            // Stored as 1 or -1 rather than as a bool.
            SaveData.Set("music", MainSettings.Music ? 1 : -1);
            DoGlobalEvent("on_game_menu_music", MainSettings.Music);
        }

        private void Restart()
        {
            SetActiveLogic("start_game", this.Controller.NameGame);
            // IsRestart is set before HideMenu so that the end_menu_close which follows does not
            // resume dealing in the old tournament.
            IsRestart = true;
            HideMenu();
        }

        private void Switcher()
        {
            if (IsWait)
            {
                HideMenu();
            }
            else
            {
                ShowMenu();
            }
        }
    }
}
