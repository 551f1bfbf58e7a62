/*
 * Multiplayer form of RivalRun. Its main block is mp_select_run, and it disconnects the socket
 * before the base class returns to the lobby.
 */
namespace Logic.Sevens
{
	public class MpRivalRun : RivalRun, ILogic, IUnityLogic
	{
		public MpRivalRun()
		{
			this.NameMainBlock = "mp_select_run";
		}

		protected override void GotoLobby()
		{
			base.DoGlobalEvent("on_socket", new object[]
			{
				"disconnect"
			});
			base.GotoLobby();
		}

		public override void OnEnter(params object[] args)
		{
			base.OnEnter(args);
		}
	}
}
