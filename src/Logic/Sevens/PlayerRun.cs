/*
 * Runs the local player's turn. OnEnter takes the list of playable cards. Depending on the card
 * settings, a click, a drag release or a select-then-field click plays one card, after which the
 * field, the hand and the animations are updated in turn and a chain of end events returns control
 * to the main block. With no playable card, the turn is skipped after a pause and the bet goes to
 * the bank. Menu and escape handling fall through to BaseGameBlock.
 */
using System.Collections.Generic;
using SevensConsole;
using UnityEngine;

namespace Logic.Sevens
{
    public class PlayerRun : BaseGameBlock
    {
        /// <summary>
        /// Cards the player may play this turn, as handed over by MainBlock; a clicked card outside
        /// this list is never played.
        /// </summary>
        private List<Card> availableCards;

        /// <summary>
        /// True from OnEnter until a card is played, so at most one card is played per turn.
        /// </summary>
        private bool canMove;

        public PlayerRun()
        {
            // The block to return to after the turn; subclasses may point it elsewhere.
            this.NameMainBlock = "main_block";
        }

        public string NameMainBlock { get; set; }

        public override void OnEnter(params object[] args)
        {
            this.canMove = true;
            this.selectedCard = null;
            this.availableCards = args[0] as List<Card>;
            if (availableCards.Count == 0)
            {
                // The player_info event below still runs, and end_wait_skip arrives later to skip
                // the turn.
                DoGlobalEvent("on_wait_pause", 1f, "end_wait_skip");
            }
            DoGlobalEvent("on_player_info", Manager.IndexPlayer, this.availableCards);
        }

        public override void Button(params object[] args)
        {
            if (this.canMove && ((args[1] as string) == "card"))
            {
                // args[2] is the clicked card, args[3] tells whether the hand itself was clicked
                // and args[4] whether the button was released; the casts throw if these are
                // missing.
                bool HasHandClicked = (bool) args[3];
                bool HasButtonUp =  (bool) args[4];
                CardUnity cardUnity = args[2] as CardUnity;
                // Click mode plays at once; drag mode plays only on button release. A card that
                // fails the drag check is turned back, unless click mode has just played it.
                if (MainSettings.CardClick && !MainSettings.CardMoves &&
                    Manager.CheckInclude(this.availableCards, cardUnity.Card))
                {
                    selectedCard = cardUnity;
                    FieldClick();
                }
                if (MainSettings.CardMoves && HasButtonUp &&
                    Manager.CheckInclude(this.availableCards, cardUnity.Card))
                {
                    selectedCard = cardUnity;
                    FieldClick();
                }
                else if (this.canMove)
                {
                    DoGlobalEvent("on_player_reverse_card", cardUnity);
                }
                // Double-click mode only selects a card; the play happens when the field is
                // clicked and end_field_click calls FieldClick.
                if (MainSettings.CardDoubleClick && !HasHandClicked)
                {
                    CardClick(cardUnity);
                }
            }
            base.Button(args);
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                // The event chain of a play: on_player_pull animates the card, end_player_pull
                // adds it to the field view, and end_field_add returns to the main block.
                case "end_player_pull":
                    DoGlobalEvent("on_field_add", args[1], args[2]);
                    break;
                case "end_field_add":
                    GoToMainBlock();
                    break;
                case "end_field_click":
                    FieldClick();
                    break;
                // Reached after a skipped turn; despite its name it goes back to the main block,
                // not the lobby.
                case "end_backto_lobby":
                    GoToMainBlock();
                    break;
                case "end_wait_skip":
                    SkipRun(Manager.Players.Current);
                    break;
            }
            base.End(args);
        }

        protected virtual void GoToMainBlock()
        {
            SetActiveLogic(NameMainBlock, "player_run");
        }

        protected virtual void Run(Card card)
        {
            this.Manager.Field.Run(card);
        }
        protected virtual void SkipRun(Player current)
        {
            // With a bet of 5 and 100 credits, the player drops to 95 and the bank grows by 5;
            // credits may fall below zero, which TournamentOver checks later.
            current.Credits -= Manager.Bet;
            Manager.CreditBank += Manager.Bet;
            DoGlobalEvent("on_wait_pause", 1f, "end_backto_lobby");
            DoGlobalEvent("on_bank", "set", current.Id, current.Credits, Manager.CreditBank);
        }

        private CardUnity selectedCard;

        private void CardClick(CardUnity cardUnity)
        {
            if (this.selectedCard)
            {
                DoGlobalEvent("on_select_reset");
                // Clicking the selected card again clears the selection; clicking another card
                // moves the selection to it if that card is playable.
                if (this.selectedCard.Id == cardUnity.Id)
                {
                    this.selectedCard = null;
                    return;
                }
            }
            if (this.canMove && Manager.CheckInclude(this.availableCards, cardUnity.Card))
            {
                this.selectedCard = cardUnity;
                DoGlobalEvent("on_select_bone", cardUnity.Id);
            }
        }

        private void FieldClick()
        {
            // It does nothing unless a card is selected, and a played card closes the turn to
            // further clicks. The order is field first, then hand, then animation, and it must
            // match RivalRun.Run.
            if (this.selectedCard)
            {
                this.canMove = false;
                Run(this.selectedCard.Card);
                Manager.Players.Current.Pull(this.selectedCard.Card);
                DoGlobalEvent("on_player_pull", Manager.IndexPlayer, this.selectedCard.Card);
                // The next player's info is sent with an empty list, which clears the hint while
                // turns pass.
                var nextIndex = Manager.Players.GetNextIndex();
                DoGlobalEvent("on_player_info", nextIndex, new List<Card>());
                this.selectedCard = null;
            }
        }
    }
}
