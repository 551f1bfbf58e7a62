/*
 * Shows the gameplay target on game start and hides it on game end, passing the event arguments
 * through to Do.
 */
using UnityEngine;

public class GameplayAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_game_start": Do("Show", args.Args);
				break;
				
			case "on_game_end" : Do("Hide", args.Args);
				break;
		}
	}
	#endregion
}
