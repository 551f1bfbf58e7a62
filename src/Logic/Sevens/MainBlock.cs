/*
 * Decides whose turn comes next. Entered with start_tournament, it has the manager pick the first
 * player and hands the opening card to PlayerRun or RivalRun. Entered after a turn, it saves a
 * resume snapshot, then either ends the tournament when the manager reports it over or advances to
 * the next player with the cards that player may play. For rivals it also chooses the card, so
 * RivalRun receives the decision ready made.
 */
using SevensConsole;

namespace Logic.Sevens
{
    public class MainBlock : SevensUnityLogicAdvanced
    {

        public MainBlock()
        {
        }

        public override void OnEnter(params object[] args)
        {
            switch (args[0] as string)
            {
                case "start_tournament":
                    this.EnterStartTournament(args);
                    break;
                case "rival_run":
                    this.CheckPlayerRun(args);
                    break;
                case "player_run":
                    this.CheckPlayerRun(args);
                    break;
            }
        }

        private void EnterStartTournament(object[] args)
        {
            // The local player gets the opening card wrapped in a one-card list, and a rival gets
            // its Id and the bare card.
            Manager.Players.SetCurrentId(Manager.FindFirstPlayer());
            if (Manager.IndexPlayer == Manager.Players.Current.Id)
            {
                this.SetActiveLogic("player_run", Utils.CreateList(Manager.FirstCard));
            }
            else
            {
                this.SetActiveLogic("rival_run", Manager.Players.Current.Id, Manager.FirstCard);
            }
        }

        private void CheckPlayerRun(object[] args)
        {
            // Saved before every turn so the game can be restored later; GotoLobby and GameOver
            // clear both entries.
            this.SaveData.Set("sync_game", Manager.GetSyncString());
            this.SaveData.Set("sync_account", this.Account.ToData());
            if (Manager.CheckGameOver())
            {
                this.SetActiveLogic("tournament_over");
            }
            else
            {
                Manager.Players.NextPlayer();
                var field_available = Manager.Field.GetAvailable();
                var field_empty = Manager.Field.GetEmpty();
                var available = Manager.Players.Current.GetAvailable(field_available, field_empty);
                if (Manager.IndexPlayer == Manager.Players.Current.Id)
                {
                    this.SetActiveLogic("player_run", available);
                }
                else
                {
                    this.SetActiveLogic("rival_run", Manager.Players.Current.Id, SelectCard(available, field_available, field_empty));
                }
            }
        }

        private Card SelectCard(System.Collections.Generic.List<Card> available, System.Collections.Generic.List<Card> fieldAvailable, System.Collections.Generic.List<Card> fieldEmpty)
        {
            // With no playable card, null is passed on to RivalRun.
            if (available.Count == 0)
            {
                return null;
            }
            if (available.Count == 1)
            {
                return available[0];
            }
            var avNext = new System.Collections.Generic.List<Card>();

            // Keeps the hand cards that Equal a field-available card, adding the field's instance,
            // and repeated matches add repeats that weight the random pick. With available cards
            // A, B and C and field-available B, only B can be chosen; with no match at all, any
            // available card can be chosen.
            for (int o = 0; o < available.Count; o++)
            {
                for (int i = 0; i < fieldAvailable.Count; i++)
                {
                    if (available[o].Equals(fieldAvailable[i]))
                    {
                        avNext.Add(fieldAvailable[i]);
                    }
                }
            }
            return Utils.SelectRandom(avNext.Count > 0 ? avNext : available);
        }
    }
}
