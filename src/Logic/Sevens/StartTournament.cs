/*
 * Sets up a tournament and deals the cards through a chain of end events. The curtain end starts
 * the deck animation, the deck-init end asks for the deck pull, and the pulled card objects are
 * dealt to the players. A pause ends the deal and the bank is set, and the bank-change end moves
 * to the main block. An open menu holds the deal until it closes, unless the close came from a
 * restart.
 */
using System.Collections.Generic;
using SevensConsole;

namespace Logic.Sevens
{
    public class StartTournament : BaseGameBlock
    {
        /// <summary>
        /// Card objects from end_deck_pull, kept so that a deal held up by the menu can run after
        /// end_menu_close.
        /// </summary>
        private object deckPull;

        public StartTournament()
        {
        }

        public override void OnEnter(params object[] args)
        {
            // Clears both flags so that neither an old menu state nor an earlier restart holds up
            // dealing.
            IsRestart = IsWait = false;
            Manager.Initialization();
            DoGlobalEvent("on_reset");
            DoGlobalEvent("on_curtain_back_set", 0f, 0.5f, "end_curtain");
            foreach (Player player in Manager.Players.Players)
            {
                DoGlobalEvent("on_player_name", player.Id, player.Name);
            }
        }

        public override void Button(params object[] args)
        {
            base.Button(args);
        }

        public override void End(params object[] args)
        {
            switch (args[0] as string)
            {
                case "end_menu_close":
                    if (!IsRestart)
                        DeckPull();
                    break;
                case "end_deck_init":
                    DoGlobalEvent("on_deck_pull", Manager.CountInDeck);
                    break;
                case "end_deck_pull":
                    deckPull = args[1];
                    DeckPull();
                    break;
                case "end_pause":
                    DistributionCompleted();
                    break;
                case "end_curtain":
                    DoGlobalEvent("on_deck_init", Manager.CountInDeck, this.Controller.CardDeck);
                    break;
                case "end_bank_change":
                    SetActiveLogic("main_block", "start_tournament");
                    break;
            }
            base.End(args);
        }

        private void DeckPull()
        {
            if (!IsWait)
            {
                var cardUnities = deckPull as List<CardUnity>;
                // Integer division: 52 cards and 4 players give 13 each, while 3 players get 17
                // each and one card stays in the list.
                int cardsPerPlayer = Manager.CountInDeck/Manager.CountPlayer;
                if ((cardUnities == null) || (cardUnities.Count == 0))
                    return;
                for (int i = 0; i < Manager.CountPlayer; i++)
                {
                    // Each player's deal starts 0.75 seconds after the previous one, so player 2
                    // starts at 1.5 seconds.
                    DoGlobalEvent("on_player_init", i, Manager.Players[i].Collection, cardUnities.GetRange(0, cardsPerPlayer), i*0.75f);
                    // Removing the dealt cards empties the list after an even deal, so a later
                    // call returns early instead of dealing again.
                    cardUnities.RemoveRange(0, cardsPerPlayer);
                }
                // The pause is 0.8 seconds per player, which gives 3.2 seconds for 4 players
                // before end_pause.
                DoGlobalEvent("on_wait_pause", 0.8f*Manager.CountPlayer, "end_pause");
            }
        }

        private void DistributionCompleted()
        {
            DoGlobalEvent("on_player_sort", Manager.IndexPlayer);
            DoGlobalEvent("on_bank", "set", Manager.InitBank(), Manager.CreditBank);
        }
    }
}
