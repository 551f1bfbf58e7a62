/*
 * Ends one round of the tournament: the player with an empty hand wins, the local account's round
 * counts are updated, the bank goes to the winner and the result is shown. Closing the message
 * settles the bank. If any player is then below zero credits the game ends; otherwise the curtain
 * closes and a new round starts with start_tournament.
 */
using SevensConsole;

namespace Logic.Sevens
{
    public class TournamentOver : SevensUnityLogicAdvanced
    {
        private int indexPlayerWin;

        public TournamentOver()
        {
        }

        public override void OnEnter(params object[] args)
        {
            this.indexPlayerWin = GetPlayerWin();
            if (indexPlayerWin == Manager.IndexPlayer)
            {
                Account[Manager.CodeGame].nTournamentWin++;
            }
            else
            {
                Account[Manager.CodeGame].nTournamentLoss++;
            }
            // The bank is added first and CreditTournament takes the main player's credits
            // afterwards, so GameOver sees the winnings.
            Manager.Players[indexPlayerWin].Credits += Manager.CreditBank;
            Account.CreditTournament = Manager.MainPlayer.Credits;
            DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f, "end_curtain_start");
            foreach (Player player in Manager.Players.Players)
            {
                DoGlobalEvent("on_player_show", player.Id, player.Collection);
            }
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_curtain_start":
                    DoGlobalEvent("on_message_show", string.Format(GameTextManager.textPlayerWin, Manager.Players[indexPlayerWin].Name));
                    break;
                case "end_curtain":
                    SetActiveLogic("start_tournament");
                    break;
                case "end_message_close":
                    CloseMessage();
                    break;
            }
        }

        private int GetPlayerWin()
        {
            // The first player with no cards wins, and -1 is returned when no hand is empty.
            foreach (Player player in Manager.Players.Players)
            {
                if (player.Collection.Count == 0)
                {
                    return player.Id;
                }
            }
            return -1;
        }

        private void CloseMessage()
        {
            int[] credits = Manager.GetBankWin(indexPlayerWin);
            DoGlobalEvent("on_message_hide");
            DoGlobalEvent("on_bank", "set", credits, 0);
            DebugF.LogError("bank: {0}; credits {1};", Utils.ToString(credits), Manager.CreditBank);
            foreach (Player player in Manager.Players)
            {
                // Only the first player found below zero is passed to game_over, which picks its
                // own winner by credits.
                if (player.Credits < 0)
                {
                    SetActiveLogic("game_over", player.Id);
                    return;
                }
            }
            DoGlobalEvent("on_curtain_back_set", 1f, 1.7f, "end_curtain");
        }
    }
}
