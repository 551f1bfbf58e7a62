/*
 * Shows, hides or refreshes the settings target on global events, and relays every result to the
 * active logic with its name and first argument.
 */
using UnityEngine;

public class SettingsAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_settings_show": Do("Show", args.Args);
				break;
				
			case "on_settings_hide": Do("Hide", args.Args);
				break;
				
			case "on_settings_refresh": DoMethod("RefrechState");
				break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		SendActiveLogic(args.EventName, args[0]);
	}
	#endregion


}
