/*
 * Forwards the on_players_count event's first argument to SetPlayersCount and ignores every other
 * global event.
 */
using UnityEngine;

public class ScreenPlayerAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		if (args.EventName == "on_players_count")
			DoMethod("SetPlayersCount", args[0]);
		
		return;
	}

	#endregion
}
