
/*
 * Waits for the opponent to accept a rematch. On entry it sends "revenge" over the socket, hides
 * the game-over panel and shows a waiting message. A "multiplayer_initialization_ok" response
 * hides that message and switches to "mp_r", passing "initialization" and the server payload.
 * "revenge_fail" replaces the message text. Close or escape fades the fore curtain, turns the
 * socket's hard_bit off and disconnects, and the curtain's "end_close" tag then resets and returns
 * to the lobby.
 */
namespace Logic.Sevens
{
    public class MpWaitRevenge : SevensUnityLogicAdvanced
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_socket", "revenge");

            DoGlobalEvent("on_game_over_hide");
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);
            DoGlobalEvent("on_message_mp_show", GameTextManager.textWaitOpponent, false);
        }

        public override void Response(params object[] args)
        {
            switch (args[1] as string)
            {
                case "multiplayer_initialization_ok":
                    MultiplayerInit(args[2] as string);
                    break;
                // "revenge_ok" alone changes nothing; the state keeps waiting for the
                // initialization response.
                case "revenge_ok":
                    {
                        break;
                    }
                case "revenge_fail":
                    DoGlobalEvent("on_message_mp", GameTextManager.textTheOpponentRefusedRevenge, false);
                    break;
            }
        }

        public override void End(params object[] args)
        {
            DebugF.LogError(Utils.ToString<object>(args));
            if (args[0] as string == "end_close")
            {
                Close();
            }
        }

        public override void Button(params object[] args)
        {
            DebugF.LogError(Utils.ToString<object>(args));
            // The button name is read from args[1], as in the other states.
            if (args[1] as string == "close" || args[1] as string == "escape")
            {
                DoGlobalEvent("on_curtain_fore_set", 1f, 1f, "end_close");
                DoGlobalEvent("on_socket", "hard_bit", false);
                DoGlobalEvent("on_socket", "disconnect");
            }
        }

        private void MultiplayerInit(string response)
        {
            DoGlobalEvent("on_message_mp_hide");
            DoGlobalEvent("on_curtain_back_set", 0f, 1f);
            SetActiveLogic("mp_r", "initialization", response);
        }

        private void Close()
        {
            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_message_mp_hide");
            DoGlobalEvent("on_game_over_hide");
            DoGlobalEvent("on_admob_show");
            SetActiveLogic("lobby");
        }

        /// <summary>
        /// Hides the message and game-over panel and switches to "mp_opponent_wait".
        /// </summary>
        private void WaitOpponent()
        {
            DoGlobalEvent("on_message_hide");
            DoGlobalEvent("on_game_over_hide");
            SetActiveLogic("mp_opponent_wait");
        }
    }
}
