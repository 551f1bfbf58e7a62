/*
 * Dispatches records events by name to show or hide, the name editor, and global, top and local
 * statistic requests, and relays button presses and a finished name edit to the active logic.
 */
using UnityEngine;

public class RecordsAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_records_show" : Do("Show", args.Args);
				break;
				
			case "on_records_hide" : Do("Hide", args.Args);
				break;
				
			case "on_records_edit_show" : DoMethod("ShowNameEdit", args[0]);
				break;
				
			case "on_records_edit_hide" : DoMethod("HideNameEdit");
				break;
				
			case "on_records_global" : DoMethod("GlobalStatistic");
				break;
				
			case "on_records_gettop" : DoMethod("GlobalGetTop");
				break;
				
			case "on_records_local" : DoMethod("LocalStatistic", args[0]);
				break;					
		}
	}
	
	
	
	#endregion

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// Both cases keep the event name and forward only the first argument; other results
			// are ignored.
			case "button" : SendActiveLogic(args.EventName, args[0]);
				break;
				
			case "end_records_name" : SendActiveLogic(args.EventName, args[0]);
				break;
		}
	}
}
