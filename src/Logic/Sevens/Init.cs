
/*
 * Sets up the game at startup. On entering, it loads the saved account, music, input and
 * advertising settings into the controller and MainSettings and tells the view about them. On its
 * first update it hands control to the lobby.
 */
namespace Logic.Sevens
{
    public class Init : SevensUnityLogicAdvanced
    {
        public Init()
        {
        }

        public override void OnEnter(params object[] args)
        {
            LoadAccount();
            // A missing key returns 1, so music starts on until a saved -1 turns it off.
            MainSettings.Music = SaveData.Get("music", 1) > 0;
            LoadCardMoves();
            // Advertising stays on only while purchase_adt is 0 or absent.
            MainSettings.AdvertisingEnabled = (SaveData.Get("purchase_adt", 0) == 0);
            this.ParentAdvanced.DoGlobalEvent(this, "on_init_unibill", this.Controller);
            DoGlobalEvent("on_game_menu_music", MainSettings.Music);
            DoGlobalEvent("on_timer_hide");
        }

        public override void OnUpdate(float deltaTime, params object[] args)
        {
            // Init does no work per frame; the first update leaves it for the lobby.
            SetActiveLogic("lobby");
        }

        /// <summary>
        /// A new account is built with the codes 7 and 9 when no saved data exists.
        /// </summary>
        private void LoadAccount()
        {
            var dataString = SaveData.Get("account_data", string.Empty);
            if (dataString.Length > 0)
            {
                Controller.Account = new PlayerAccount(dataString);
            }
            else
            {
                Controller.Account = new PlayerAccount(7, 9);
            }
        }

        private void LoadCardMoves()
        {
            // Every key defaults to 1, so a fresh install reads all three as on, which the check
            // below reduces to double-click only.
            MainSettings.CardMoves = SaveData.Get("card_moves", 1) > 0;
            MainSettings.CardClick = SaveData.Get("card_click", 1) > 0;
            MainSettings.CardDoubleClick = SaveData.Get("card_dclick", 1) > 0;
            // Exactly one input mode must be active; any conflict, or none at all, falls back to
            // double-click only.
            if ((MainSettings.CardMoves && MainSettings.CardClick) ||
                (MainSettings.CardClick && MainSettings.CardDoubleClick) ||
                (MainSettings.CardMoves && MainSettings.CardDoubleClick) ||
                (!MainSettings.CardClick && !MainSettings.CardDoubleClick && !MainSettings.CardMoves))
            {
                MainSettings.CardDoubleClick = true;
                MainSettings.CardClick = false;
                MainSettings.CardMoves = false;
            }
        }
    }

}
