/*
 * Plays a computer rival's turn. It waits a short random time, then plays the card it was given,
 * or pays the bet into the bank when that card is null. Once end_field_add or end_bank_change
 * arrives and the menu is closed, it returns to the main block. Per-turn state lives in fields
 * that OnEnter resets, and completion events arrive through End.
 */
using Logic.Sevens.Helper;
using SevensConsole;
using UnityEngine;

namespace Logic.Sevens
{
    public class RivalRun : BaseGameBlock
    {
        private Card cardRun;
        private int currentId;
        private bool moveEnded;
        public RivalRun()
        {
            this.NameMainBlock = "main_block";
        }

        public string NameMainBlock { get; set; }

        public override void OnEnter(params object[] args)
        {
            // args[0] is the rival's id and args[1] its card, or null when it has no move.
            this.currentId = (int) args[0];
            this.cardRun = args[1] as Card;
            this.moveEnded = false;
            // The rival waits a random 0.3 to 1.1 seconds, since Next(3, 12) gives 3 to 11.
            DoGlobalEvent("on_wait_pause", Utils.RandomValue.Next(3, 12) / 10f, "end_wait_before_run");
            DoGlobalEvent("on_player_info", Manager.Players.Current.Id, new System.Collections.Generic.List<Card>());
        }

        public override void Button(params object[] args)
        {
            base.Button(args);
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_wait_pause":
                    DoGlobalEvent("on_player_pull", this.currentId, this.cardRun);
                    break;
                case "end_player_pull":
                    // The field add takes the card stored in OnEnter and the second argument of
                    // the pull event.
                    DoGlobalEvent("on_field_add", this.cardRun, args[2]);
                    break;
                case "end_bank_change":
                case "end_field_add":
                    this.moveEnded = true;
                    goto case "end_menu_close";
                case "end_menu_close":
                    // The turn is handed on once, when the move has ended and the menu is closed;
                    // end_menu_close hands on a move that ended while the menu was open.
                    if (this.moveEnded && !IsWait)
                    {
                        SetActiveLogic(NameMainBlock, "rival_run");
                    }
                    break;
                case "end_wait_before_run":
                    Run();
                    break;
            }
            base.End(args);
        }

        private void RunSkip(Player current)
        {
            current.Credits -= Manager.Bet;
            Manager.CreditBank += Manager.Bet;
            DoGlobalEvent("on_bank", "set", current.Id, current.Credits, Manager.CreditBank);
        }

        private void Run()
        {
            // The pull animation is started first; the field and the rival's hand are then updated
            // at once, without waiting for it.
            if (this.cardRun != null)
            {
                DoGlobalEvent("on_player_pull", this.currentId, this.cardRun);
                this.Manager.Field.Run(this.cardRun);
                Manager.Players.Current.Pull(this.cardRun);
            }
            else
            {
                // A null card means no move, so the rival pays the bet into the bank.
                RunSkip(Manager.Players.Current);
            }
        }
    }
}
