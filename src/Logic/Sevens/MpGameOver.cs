
/*
 * Drives the multiplayer game-over screen as one state of the logic machine. OnEnter shows a
 * message chosen by args[1], hides the game menu and the multiplayer message, resets, asks the
 * socket for data and fades in the back curtain. End reacts to the tags reported when curtains and
 * messages finish. Leaving for the lobby runs a fore curtain and then Close, which disconnects and
 * switches to "lobby". A rematch runs a fore curtain and then switches to "mp_wait_revenge".
 * messageEnter keeps the entry message so that closing the message can choose the panel mode, and
 * Response parses a "game_over_ok" payload into MManager.
 */
#pragma warning disable

namespace Logic.Sevens
{
    public class MpGameOver : SevensUnityLogicAdvanced
    {
        /// <summary>
        /// Set from args[1] in OnEnter and read again in End when the message closes.
        /// </summary>
        public string messageEnter;

        public override void OnEnter(params object[] args)
        {
            UnityEngine.Debug.LogError(Utils.ToString<object>(args));

	        // The assignment stores the value and dispatches it in one step; a value other than
	        // "end" or "win", or a non-string that becomes null, shows nothing.
	        ShowMessage(messageEnter = args[1] as string);

            DoGlobalEvent("on_game_menu_hide");
            DoGlobalEvent("on_message_mp_hide");

            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_socket_get");
            DoGlobalEvent("on_curtain_back_set", 0.7f, 1f, "end_curtain_enter");
        }

        public override void End(params object[] args)
        {
            // Each fore curtain carries the tag that comes back here: "end_in_lobby" leads to
            // "end_curtain_end" and then Close, and "end_revange" leads to "end_revenge_start" and
            // then StartRevenge.
            switch (args[0] as string)
            {
                case "end_in_lobby":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 1f, "end_curtain_end");
                    break;
                case "end_revange":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "end_revenge_start");
                    break;
                case "end_curtain_end":
                    Close();
                    break;
                case "end_revenge_start":
                    StartRevenge();
                    break;
                case "end_message_close":
                    // An "end" entry reopens the panel in mode 2; any other entry, including
                    // "win", uses mode 1.
                    if (messageEnter == "end")
                    {
                        ShowMessage(2);
                    }
                    else
                    {
                        ShowMessage(1);
                    }
                    break;
            }
        }

        public override void Mod(params object[] args)
        {
            UnityEngine.Debug.LogError(Utils.ToString<object>(args));

            // A "curtain_back" tag arriving through Mod also leaves for the lobby.
            if (args[0] as string == "curtain_back")
            {
                Close();
            }
        }

        public override void Response(params object[] args)
        {
            // The response name is in args[1] and its payload in args[2]; "disconnect_server" is
            // accepted without action.
            switch (args[1] as string)
            {
                case "disconnect_server":
                    break;
                case "game_over_ok":
                    MManager.Parse(args[2] as string);
                    break;
            }
        }

        private void StartRevenge()
        {
            SetActiveLogic("mp_wait_revenge");
        }

        /// <summary>
        /// Disconnects the socket, resets, hides both panels, shows the ad and only then switches
        /// to "lobby".
        /// </summary>
        private void Close()
        {
            DoGlobalEvent("on_socket", "disconnect");
            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_message_hide");
            DoGlobalEvent("on_game_over_hide");
            DoGlobalEvent("on_admob_show");
            SetActiveLogic("lobby");
        }


        /// <summary>
        /// mode goes to the game-over panel unchanged; the player with the most credits is worked out
        /// here but not passed on.
        /// </summary>
        private void ShowMessage(int mode)
        {
            // The comparison indexes Manager.Players by wPlayer, which is assigned from player.Id,
            // so the loop treats each Id as that player's index.
            int wPlayer = 0;
            foreach (SevensConsole.Player player in Manager.Players)
            {
                if (player.Credits > Manager.Players[wPlayer].Credits)
                    wPlayer = player.Id;
            }

            DoGlobalEvent("on_message_hide");
            DebugF.LogError("{0}, {1}, {2}", MManager.IndexPlayer, MManager.IndexPlayerWin, MManager.IndexPlayerLoss);
            // Passes the players, the local index, whether MManager's winning index equals its own
            // player index, and the mode.
            DoGlobalEvent("on_game_over_show", Manager.Players, Manager.IndexPlayer, MManager.IndexPlayerWin == MManager.IndexPlayer, mode);
        }

        private void ShowMessage(string messageEnter)
        {
            switch (messageEnter)
            {
                case "end":
                    ShowMessage(2);
                    break;
                case "win":
                    ShowMessageWinDisconnect();
                    break;
            }
        }

        /// <summary>
        /// Used when the player won because the opponent disconnected: it shows the fixed text and
        /// triggers the win score.
        /// </summary>
        private void ShowMessageWinDisconnect()
        {
	        DoGlobalEvent("on_message_show", GameTextManager.textWinDisconnect);
            DoGlobalEvent("on_score_win");
        }

        private void PlayerWin(int countsWin)
        {
            // Asks for a rating only at exactly 25 or 100 wins; any other count does nothing.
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
