/*
 * Lets the player choose between the two game variants. On entry it raises the account to at least
 * 500 credits. If a saved game and account can be restored, it jumps to "sync"; otherwise it shows
 * the selection screen. Every button fades the fore curtain with a tag built from the button's
 * name, and End maps that tag to the lobby, to "start_game" with "seven" or "nine", or to "rules".
 */
using SevensConsole;


namespace Logic.Sevens
{
    public class SelectGame : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
			// A floor, not a reset: for example, 120 credits become 500 and 800 stay 800.
			if (Account.CreditTotal < 500) Account.CreditTotal = 500;

            if (CheckSync())
            {
                SetActiveLogic("sync");
            }
            else
            {
                DoGlobalEvent("on_select_show");
                DoGlobalEvent("on_curtain_back_set", 0.5f, 1f);
                DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);
            }
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_curtain_escape":
                case "end_curtain_close":
                    SetActiveLogic("lobby");
                    break;

                case "end_curtain_seven":
                    SetActiveLogic("start_game", "seven");
                    break;

                case "end_curtain_nine":
                    SetActiveLogic("start_game", "nine");
                    break;

				case "end_curtain_help":
					SetActiveLogic("rules");
					break;
            }
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "escape":
                case "close":
                case "seven":
                case "help":
                case "nine":
                    // The tag is built from the button name, so "seven" produces
                    // "end_curtain_seven", which End matches.
                    DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "end_curtain_" + args[1]);
                    break;
            }
        }

        public override void OnExit(params object[] args)
        {
            DoGlobalEvent("on_curtain_fore_set", 1f, 0f);
            DoGlobalEvent("on_select_hide");
        }

        /// <summary>
        /// Needs both saved strings to be non-empty. Controller.Account is replaced before the game
        /// is parsed, so it stays replaced even if the SevensManager constructor then throws and
        /// the method returns false.
        /// </summary>
        private bool CheckSync()
        {
            var game = SaveData.Get("sync_game", string.Empty);
            var account = SaveData.Get("sync_account", string.Empty);

            if (game.Length > 0 && account.Length > 0)
            {
                try
                {
                    Controller.Account = new PlayerAccount(account);
                    Controller.Manager = new SevensManager(game);
                    return true;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            return false;
        }

    }
}
