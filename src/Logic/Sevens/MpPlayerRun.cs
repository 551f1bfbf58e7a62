/*
 * Multiplayer form of PlayerRun. It adds a turn timer, sends the chosen card to the server, and
 * disconnects before leaving for the lobby. When the timer ends, it disconnects and moves to
 * mp_disconnect with the timeout text. A bad-internet notice shown during the turn carries the
 * "BIN" tag.
 */
namespace Logic.Sevens
{
	public class MpPlayerRun : PlayerRun, ILogic, IUnityLogic
	{
		public MpPlayerRun()
		{
			// Sets the inherited NameMainBlock to mp_r, the multiplayer response state.
			this.NameMainBlock = "mp_r";
		}

		public override void OnEnter(params object[] args)
		{
			base.OnEnter(args);
			// The countdown length is MpStateGame.TimeWaitPlayer.
			base.DoGlobalEvent("on_timer_show", new object[]
			{
				SevensConsole.MpStateGame.TimeWaitPlayer
			});
		}

		public override void End(params object[] args)
		{
			base.End(args);
			if (args[0] as string == "end_timer")
			{
				this.TimeOfOut();
			}
			if (args[0] as string == "end_message_close")
			{
				base.DoGlobalEvent("on_message_hide", new object[0]);
			}
		}

		public override void Mod(params object[] args)
		{
			if (args[0] as string == "internet_close")
			{
				base.DoGlobalEvent("on_message_show", new object[]
				{
					GameTextManager.textBadInternet,
					"BIN"
				});
			}
			base.Mod(args);
		}

		public override void OnExit(params object[] args)
		{
			base.DoGlobalEvent("on_timer_hide", new object[0]);
		}

		protected override void GoToMainBlock()
		{
			// The timer is reset before control leaves the turn.
			base.DoGlobalEvent("on_timer_reset", new object[0]);
			base.GoToMainBlock();
		}

		protected override void GotoLobby()
		{
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			base.GotoLobby();
		}

		protected override void Run(SevensConsole.Card card)
		{
			// The card id is sent as two digits, so id 7 becomes "07" and id 12 stays "12". The
			// timer is hidden before the base class plays the move.
			base.DoGlobalEvent("on_socket", new object[]
			{
				"place",
				card.Id.ToString("00")
			});
			base.DoGlobalEvent("on_timer_hide", new object[0]);
			base.Run(card);
		}

		private void TimeOfOut()
		{
			base.DoGlobalEvent("on_timer_reset", new object[0]);
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			base.SetActiveLogic("mp_disconnect", new object[]
			{
				GameTextManager.textDisconnectTimeout
			});
		}
	}
}
