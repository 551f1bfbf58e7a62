/*
 * Shows or hides the lobby and switches music on global events, and relays its results to the
 * active logic.
 */
using UnityEngine;

public class LobbyAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation
	
	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// Unlike the other show and hide calls here, no event arguments are passed on.
			case "on_lobby_show" : Do("Show");
				break;
				
			case "on_lobby_hide" : Do("Hide");
				break;

			case "on_game_menu_music" : 
					DoMethod("SwitchMusic", args[0]);
				break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_button": SendActiveLogic("button", args[0]);
				break;
				
			// Results other than on_button keep their own name and pass the full argument array
			// rather than only the first item.
			default: SendActiveLogic(args.EventName, args.Args);
				break;
		}
	}
	#endregion
}
