/*
 * Maps game-menu global events onto Show, Hide and SwitchMusic calls, and passes each result back
 * to the active logic under its own event name.
 */
using UnityEngine;

public class GameMenuAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_game_menu_show" : Do("Show", args.Args);
				break;
				
			case "on_game_menu_hide" : Do("Hide", args.Args);
				break;

			case "on_game_menu_music" : 
					DoMethod("SwitchMusic", args[0]);
				break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		// Only the first argument is relayed; any further ones are dropped.
		SendActiveLogic(args.EventName, args[0]);
	}
	#endregion
}
