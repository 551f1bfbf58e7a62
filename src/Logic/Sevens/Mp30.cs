/*
 * Starts a multiplayer round. When the local seat is the active one, it goes to mp_player_run with
 * only the manager's FirstCard playable. Otherwise it reports the active rival with an empty card
 * list and waits in mp_r. End forwards a player-pull result to on_field_init and, once the field
 * completes, returns to mp_r tagged with "mp_30".
 */
using SevensConsole;
using System.Collections.Generic;

namespace Logic.Sevens
{
	public class Mp30 : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			if (this.MManager.IndexPlayer == this.MManager.IndexActive)
			{
				this.RunMainPlayer();
			}
			else
			{
				this.RunRivalPlayer();
			}
		}

		public override void End(params object[] args)
		{
			switch (args[0] as string)
			{
			// args[1] and args[2] from the pull are passed on unchanged.
			case "end_player_pull":
				base.DoGlobalEvent("on_field_init", new object[]
				{
					args[1],
					args[2]
				});
				break;
			case "end_field_completed":
				base.SetActiveLogic("mp_r", new object[]
				{
					"mp_30"
				});
				break;
			}
		}

		private void RunMainPlayer()
		{
			base.SetActiveLogic("mp_player_run", new object[]
			{
				Utils.CreateList<Card>(new Card[]
				{
					this.Manager.FirstCard
				})
			});
		}

		private void RunRivalPlayer()
		{
			base.DoGlobalEvent("on_player_info", new object[]
			{
				this.MManager.GetRealId(this.MManager.IndexActive),
				new List<Card>()
			});
			base.SetActiveLogic("mp_r", new object[0]);
		}
	}
}
