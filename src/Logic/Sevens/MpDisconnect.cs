/*
 * Shows a disconnect message, whose text is passed in args[0], and disables the buttons. When the
 * message is closed, the message is hidden and the fore curtain closes tagged curtain_back. Mod
 * then returns to the lobby, and leaving raises on_reset.
 */
namespace Logic.Sevens
{
	public class MpDisconnect : SevensUnityLogicAdvanced, ILogic, IUnityLogic
	{
		public override void OnEnter(params object[] args)
		{
			base.DoGlobalEvent("on_message_mp_hide", new object[0]);
			base.DoGlobalEvent("on_message_show", new object[]
			{
				args[0] as string
			});
			base.DoGlobalEvent("on_button_disable", new object[0]);
		}

		public override void End(params object[] args)
		{
			if (args[0] as string == "end_message_close")
			{
				base.DoGlobalEvent("on_message_hide", new object[0]);
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					0.5f,
					"curtain_back"
				});
				base.DoGlobalEvent("on_curtain_fore_set", new object[]
				{
					1f,
					0.5f
				});
			}
		}

		public override void OnExit(params object[] args)
		{
			base.DoGlobalEvent("on_reset", new object[0]);
		}

		public override void Mod(params object[] args)
		{
			// Triggered by the tag that End attached to the curtain event.
			if (args[0] as string == "curtain_back")
			{
				base.SetActiveLogic("lobby", new object[0]);
			}
		}
	}
}
