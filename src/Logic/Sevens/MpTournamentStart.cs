/*
 * Deals the opening hands. Entry resets the board and starts the deck animation. When the deck is
 * initialised, all cards are pulled. Each pulled batch goes to one seat, and only seat 0 gets real
 * cards. Once every seat reports end_player_init, a 1-second pause starts, after which the hands
 * are sorted and mp_30 begins. countInitPlayer carries the count between End calls.
 */
using System;
using System.Collections.Generic;
using SevensConsole;

namespace Logic.Sevens
{
	public class MpTournamentStart : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		/// <summary>
		/// Number of end_player_init replies received since the last fresh entry.
		/// </summary>
		private int countInitPlayer;

		public override void OnEnter(params object[] args)
		{
			// Coming back from the game menu, the dealing that already happened is not redone, and
			// the players' init replies still arriving go on counting.
			if (args.Length > 0 && args[0] as string == "game_menu")
			{
				return;
			}
			this.countInitPlayer = 0;
			base.DoGlobalEvent("on_button_enable", new object[0]);
			base.DoGlobalEvent("on_reset", new object[0]);
			base.DoGlobalEvent("on_deck_init", new object[]
			{
				this.Manager.CountInDeck,
				this.Controller.CardDeck
			});
			foreach (Player player in this.Manager.Players.Players)
			{
				base.DoGlobalEvent("on_player_name", new object[]
				{
					player.Id,
					player.Name
				});
			}
			int[] initBankEmpty = this.Manager.GetInitBankEmpty();
			int creditBank = this.Manager.CreditBank;
			base.DoGlobalEvent("on_bank", new object[]
			{
				"set",
				initBankEmpty,
				creditBank
			});
			// Mp33 and MpSelectRun later read MManager.Field for available and empty positions.
			this.MManager.Field = this.Manager.Field;
		}

		public override void End(params object[] args)
		{
			switch (args[0] as string)
			{
			case "end_deck_init":
				base.DoGlobalEvent("on_deck_pull", new object[]
				{
					this.Manager.CountInDeck
				});
				break;
			case "end_deck_pull":
				this.DeckPull(args[1] as List<CardUnity>);
				break;
			case "end_player_init":
				this.countInitPlayer++;
				// For example, with 2 players the second reply starts the pause.
				if (this.countInitPlayer >= this.Manager.Players.Count)
				{
					base.DoGlobalEvent("on_wait_pause", new object[]
					{
						1f
					});
				}
				break;
			case "end_wait_pause":
				this.DistributionCompleted();
				break;
			}
		}

		private void DeckPull(List<CardUnity> result)
		{
			// Integer division, so 36 cards over 2 players gives 18 cards per seat.
			int cardsPerPlayer = this.Manager.CountInDeck / this.Controller.PlayerCount;
			for (int i = 0; i < this.Controller.PlayerCount; i++)
			{
				List<Card> list;
				// Only seat 0 receives the parsed hand. Other seats get an empty collection of the
				// same size, so their cards stay hidden.
				if (i == 0)
				{
					list = this.MManager.Cards;
				}
				else
				{
					list = this.MManager.GetEmptyCollection(cardsPerPlayer);
				}
				// Each seat takes the next cardsPerPlayer pulled cards, which are then removed
				// from the front of the list. The i * 0.75f delay staggers the deals, so seat 0
				// starts at 0 seconds and seat 1 at 0.75 seconds.
				base.DoGlobalEvent("on_player_init", new object[]
				{
					i,
					list,
					result.GetRange(0, cardsPerPlayer),
					i * 0.75f
				});
				result.RemoveRange(0, cardsPerPlayer);
			}
			base.DoGlobalEvent("on_wait_pause", new object[]
			{
				0.8f * this.Manager.CountPlayer,
				"end_pause"
			});
		}

		private void DistributionCompleted()
		{
			base.DoGlobalEvent("on_player_sort", new object[]
			{
				this.Manager.IndexPlayer
			});
			base.SetActiveLogic("mp_30", new object[0]);
		}
	}
}
