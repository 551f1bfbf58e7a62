/*
 * Handles a parsed place_ok or end_run_ok response. If the local seat made the move (IndexRun),
 * only the active player's info is refreshed before returning to mp_r. A rival's move is shown
 * through mp_rival_run with that rival's real id and the card stored in CardRun.
 */
using SevensConsole;
using System.Collections.Generic;

namespace Logic.Sevens
{
	public class Mp31 : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			if (this.MManager.IndexPlayer == this.MManager.IndexRun)
			{
				this.RunMainPlayer();
			}
			else
			{
				this.RunRivalPlayer();
			}
		}

		private void RunMainPlayer()
		{
			base.DoGlobalEvent("on_player_info", new object[]
			{
				this.MManager.GetRealId(this.MManager.IndexActive),
				new List<Card>()
			});
			base.SetActiveLogic("mp_r", new object[0]);
		}

		private void RunRivalPlayer()
		{
			base.SetActiveLogic("mp_rival_run", new object[]
			{
				this.MManager.GetRealId(this.MManager.IndexRun),
				this.MManager.CardRun
			});
		}
	}
}
