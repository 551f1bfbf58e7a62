/*
 * Decides the local player's next step after a rival's move. If the local seat is not active, or
 * any entry in MManager.Players is 0, the state waits in mp_r. Otherwise the playable cards are
 * computed from the server hand and the shared field, and mp_player_run is entered with them. If
 * there are none, the server is first told to add a card or to skip.
 */
using SevensConsole;
using System.Collections.Generic;

namespace Logic.Sevens
{
	public class MpSelectRun : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			if (this.MManager.IndexPlayer == this.MManager.IndexActive)
			{
				if (this.CheckRivalHaveEndedCards())
				{
					base.SetActiveLogic("mp_r", new object[0]);
				}
				else
				{
					List<Card> availableField = this.MManager.Field.GetAvailable();
					// The hand parsed from the server replaces the main player's collection, so
					// GetAvailable checks the current cards.
					this.Manager.MainPlayer.Collection = this.MManager.Cards;
					List<Card> availablePlayer = this.Manager.MainPlayer.GetAvailable(availableField, this.MManager.Field.GetEmpty());
					this.SelectLogicBlock(availablePlayer, this.MManager.GetRealId(this.MManager.IndexActive));
				}
			}
			else
			{
				base.SetActiveLogic("mp_r", new object[0]);
			}
		}

		private void SelectLogicBlock(List<Card> availablePlayer, int indexPlayer)
		{
			if (availablePlayer.Count == 0)
			{
				// A non-zero deck count sends "bone_add" and an empty deck sends "skip".
				// mp_player_run is still entered afterwards, with the empty list.
				base.DoGlobalEvent("on_socket", new object[]
				{
					(this.MManager.CountDeck != 0) ? "bone_add" : "skip"
				});
			}
			base.SetActiveLogic("mp_player_run", new object[]
			{
				availablePlayer
			});
		}

		private bool CheckRivalHaveEndedCards()
		{
			// Checks every index, including the local seat, and returns true on the first 0.
			for (int i = 0; i < this.MManager.Players.Length; i++)
			{
				if (this.MManager.Players[i] == 0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
