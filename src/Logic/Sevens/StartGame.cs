/*
 * Sets up a new single-player match for the game named in args[0]. It fixes four players, builds a
 * SevensManager with that game's parameters and the account's starting credit, and raises the
 * setup events for the view. After the fore curtain finishes, it switches to start_tournament.
 */
using Logic.Sevens.Helper;
using SevensConsole;
using UnityEngine;

namespace Logic.Sevens
{
    public class StartGame : SevensUnityLogicAdvanced
    {
        public StartGame()
        {
        }

        public override void OnEnter(params object[] args)
        {
            // on_reset is raised before the new manager and any setup events exist.
            this.DoGlobalEvent("on_reset");
            this.Controller.PlayerCount = 4;
            string nameGame = args[0] as string;
            this.Controller.NameGame = nameGame;
            switch (nameGame)
            {
                case "seven":
                    // The code game, the deck size and the card the round starts from; other names
                    // leave Manager unset, and the NameGame line below then fails.
                    StartGameParams(7, 52, new Card(5, 0, 5));
                    break;
                case "nine":
                    StartGameParams(9, 36,new Card(3,0,7));
                    break;
            }
            Manager.NameGame = this.Controller.NameGame;
        }

        private void StartGameParams(int codeGame, int countCards, Card firstCard)
        {
            // The credit is taken from the account before the manager is built and is passed to
            // SetCredits after the names are set.
            int credit = Account.StartGame();
            this.Controller.Manager = new SevensManager(codeGame, firstCard, countCards, this.Controller.PlayerCount);
            // Player names come from one semicolon-separated text, and a saved name then replaces
            // the human's.
            Manager.SetNames(GameTextManager.textPlayersName.Split(';'));
            string myName = this.SaveData.Get("my_name", string.Empty);
            if (myName.Length > 0)
            {
                Manager.SetMyName(myName);
            }
            Manager.SetCredits(credit);
            // The human player is always seat 0, and the forced bet is always 50.
            Manager.IndexPlayer = 0;
            Manager.Bet = PlayerAccount.Bet;
            DoGlobalEvent("on_game_start", Manager.CodeGame);
            DoGlobalEvent("on_bank", "sync", credit, 0);
            DoGlobalEvent("on_field_init", countCards);
            // The end_curtain tag returns through End, which moves on to the tournament.
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f, "end_curtain");
            DoGlobalEvent("on_players_count", this.Controller.PlayerCount);
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_curtain")
            {
                DoGlobalEvent("on_select_hide");
                SetActiveLogic("start_tournament");
            }
        }
    }
}
