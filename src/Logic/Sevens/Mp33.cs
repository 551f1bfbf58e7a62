/*
 * Handles a parsed turn_ok response. A rival who moved pays the bet into the bank, and the new
 * balances are shown. If the local seat is now active, its playable cards are computed against the
 * field. With none, the server is told to skip or to add a card, and the state returns to mp_r.
 * Otherwise the player chooses among the playable cards.
 */
using SevensConsole;
using System.Collections.Generic;
using UnityEngine;

namespace Logic.Sevens
{
	public class Mp33 : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			// Only a rival's charge is applied here. The local seat's credits are untouched on
			// this path.
			if (this.MManager.IndexRun != this.MManager.IndexPlayer)
			{
				Player player = this.Manager.Players[this.MManager.GetRealId(this.MManager.IndexRun)];
				player.Credits -= this.Manager.Bet;
				this.Manager.CreditBank += this.Manager.Bet;
				base.DoGlobalEvent("on_bank", new object[]
				{
					"set",
					player.Id,
					player.Credits,
					this.Manager.CreditBank
				});
			}
			if (this.MManager.IndexPlayer == this.MManager.IndexActive)
			{
				Debug.LogError("------------------------------");
				List<Card> fieldAvailable = this.MManager.Field.GetAvailable();
				// The hand parsed from the server replaces the main player's collection, so
				// GetAvailable checks the current cards.
				this.Manager.MainPlayer.Collection = this.MManager.Cards;
				List<Card> available = this.Manager.MainPlayer.GetAvailable(fieldAvailable, this.MManager.Field.GetEmpty());
				if (available.Count == 0)
				{
					// An empty deck leaves only a skip, for example CountDeck 0 sends "skip" and
					// CountDeck 4 sends "bone_add".
					if (this.MManager.CountDeck == 0)
					{
						base.DoGlobalEvent("on_socket", new object[]
						{
							"skip"
						});
					}
					else
					{
						base.DoGlobalEvent("on_socket", new object[]
						{
							"bone_add"
						});
					}
					base.SetActiveLogic("mp_r", new object[0]);
				}
				else
				{
					base.SetActiveLogic("mp_player_run", new object[]
					{
						available
					});
				}
			}
			else
			{
				base.SetActiveLogic("mp_r", new object[0]);
			}
		}
	}
}
