/*
 * Shows or hides its target on game-over events and relays every result to the active logic with
 * its name and whole argument array.
 */
using UnityEngine;

public class TableCreditsAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_game_over_show" : Do("Show", args.Args);
				break;
				
			case "on_game_over_hide" :  Do("Hide", args.Args);
				break;
		}
		return;
	}



	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		SendActiveLogic(args.EventName, args.Args);
	}

	#endregion
}
