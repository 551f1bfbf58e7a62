/*
 * Rebuilds a saved game on screen from the manager's state. It starts the game view and restores
 * the deck, bank and names. It then gives each player as many of the pulled card objects as that
 * player's hand holds and sends the rest to the field. When the curtain ends, it enters the main
 * block as if a rival had just moved, so play resumes with the next player.
 */
using System;
using SevensConsole;

namespace Logic.Sevens
{
    public class Sync : SevensUnityLogicAdvanced
    {
        public Sync()
        {
        }

        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_game_start", Manager.CodeGame);
            DoGlobalEvent("on_field_init", Manager.CountInDeck);
            DoGlobalEvent("on_deck_sync", Manager.CountInDeck, SaveData.Get("show_select_card", "satin"));
            DoGlobalEvent("on_deck_pull", Manager.CountInDeck);
            var credits = new int[Manager.Players.Count];
            foreach (var player in Manager.Players.Players)
            {
                // Player Ids are used as array indices, so they must run from 0 to Count minus 1.
                credits[player.Id] = player.Credits;
            }

            UnityEngine.Debug.LogError(Manager.Players.Count);

            DoGlobalEvent("on_bank", "sync", credits, Manager.CreditBank);

            foreach (Player player in Manager.Players.Players)
            {
                DoGlobalEvent("on_player_name", player.Id, player.Name);
            }
            DoGlobalEvent("on_curtain_back_set", 0f, 0.01f);
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f, "end_curtain");
            Controller.NameGame = Manager.NameGame;
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_curtain")
            {
                SetActiveLogic("main_block", "rival_run");
            }

            if (args[0] as string == "end_deck_pull")
            {
                var deck = (args[1] as System.Collections.Generic.List<CardUnity>);
                for (int i = 0; i < Manager.CountPlayer; i++)
                {
                    var count = Manager.Players[i].Collection.Count;
                    // Cards are taken in player order, so the pulled list must hold every hand
                    // card first and the field cards after them.
                    DoGlobalEvent("on_player_sync", i, Manager.Players[i].Collection, deck.GetRange(0, count));
                    deck.RemoveRange(0, count);
                }
                DoGlobalEvent("on_field_sync", Manager.Field.Field, deck);    
            }
        }
    }
}
