/*
 * Ends a game once the curtain rises. It picks the player with the most credits, updates the local
 * account's win or loss count for the current game code, folds the tournament credits into the
 * account total and shows the result. Curtain end events drive the steps in order:
 * end_curtain_enter first, then on the way out end_in_lobby and end_curtain_end, which switches to
 * the lobby. Leaving the block saves the account and clears the resume snapshot.
 */
using Logic.IosStore;

namespace Logic.Sevens
{
    public class GameOver : SevensUnityLogicAdvanced
    {

        public GameOver()
        {
        }

        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_curtain_back_set", 0.7f, 1f, "end_curtain_enter");
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_curtain_enter":
                    ShowMessage();
                    break;
                case "end_in_lobby":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 1f, "end_curtain_end");
                    break;
                case "end_curtain_end":
                    SetActiveLogic("lobby");
                    break;
            }
        }

        public override void OnExit(params object[] args)
        {
            this.SaveData.Set("account_data", this.Account.ToData());
            this.SaveData.Set("sync_game", string.Empty);
            this.SaveData.Set("sync_account", string.Empty);
            DoGlobalEvent("on_game_over_hide");
            DoGlobalEvent("on_admob_show");
            DoGlobalEvent("on_curtain_back_set", 1f, 0f);
        }

        private void ShowMessage()
        {
            // Ids serve as indices into Manager.Players, and the strict comparison keeps the
            // earlier player on a tie, so credits of 10, 30 and 30 pick player 1.
            int player_win = 0;
            foreach (SevensConsole.Player player in Manager.Players)
            {
                if (player.Credits > Manager.Players[player_win].Credits)
                {
                    player_win = player.Id;
                }
            }
            if (player_win == Manager.IndexPlayer)
            {
                PlayerAccount.AccountStatistics account_statistics = Account[Manager.CodeGame];
                // The win count is raised before it is passed, so the prompt check sees the new
                // total.
                PlayerWin(++account_statistics.nGameWin);
            }
            else
            {
                Account[Manager.CodeGame].nGameLoss++;
            }
            // CreditTournament holds the main player's credits as TournamentOver left them.
            Account.CreditTotal += Account.CreditTournament;
            DoGlobalEvent("on_rpc_set_score", Account.CreditTotal);
            DoGlobalEvent("on_game_over_show", Manager.Players, Manager.IndexPlayer, Manager.IndexPlayer == player_win, 1);
            Manager.MainPlayer.Credits = this.Account.CreditTotal;
        }

        private void PlayerWin(int countsWin)
        {
            // Only the 25th and the 100th win show the rating prompt.
            switch (countsWin)
            {
                case 25:
                    UniRate.Instance.ShowPrompt();
                    break;
                case 100:
                    UniRate.Instance.ShowPrompt();
                    break;
            }
        }
    }


}
