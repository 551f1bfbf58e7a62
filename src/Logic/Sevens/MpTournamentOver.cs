/*
 * Shows the end of a multiplayer tournament. On entry it copies MManager's scores into each
 * player's credits, clears the player info panel, reveals every player's cards and fades the back
 * curtain in. When that curtain reports "end_curtain_start", the winner's name is announced.
 * Closing the message sends the scores to the bank and fades again, and the final "end_curtain"
 * tag switches to "mp_r".
 */
using SevensConsole;


namespace Logic.Sevens
{
    public class MpTournamentOver : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            DebugF.LogError("MP _ TOURNAMENT OVER");
            DoGlobalEvent("on_game_menu_hide");

            foreach (var visPlayer in Manager.Players.Players)
            {
                // Score is indexed by player Id, so each player gets the score stored at its own
                // Id.
                visPlayer.Credits = MManager.Score[visPlayer.Id];
            }

            DoGlobalEvent("on_player_info", -1, new System.Collections.Generic.List<Card>());
            DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f, "end_curtain_start");

            // One event per entry in CardsPlayer, with the loop index as the player slot.
            for (int i = 0; i < MManager.CardsPlayer.Length; i++)
                DoGlobalEvent("on_player_show", i, MManager.CardsPlayer[i]);
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_curtain_start":
                    ShowWinPlayer();
                    break;
                case "end_curtain":
                    SetActiveLogic("mp_r");
                    break;
                case "end_message_close":
                    CloseMessage();
                    break;
            }
        }


        private void ShowWinPlayer()
        {
	        // The winning index is mapped through GetRealId before it is used to index
	        // Manager.Players.
	        var player = Manager.Players[MManager.GetRealId(MManager.IndexPlayerWin)];
            DoGlobalEvent("on_message_show", string.Format(GameTextManager.textPlayerWin, player.Name));

        }

        private void CloseMessage()
        {
            DoGlobalEvent("on_message_hide");
            DoGlobalEvent("on_bank", "set", MManager.Score, 0);
            DoGlobalEvent("on_curtain_back_set", 1f, 1.7f, "end_curtain");
        }
    }
}
