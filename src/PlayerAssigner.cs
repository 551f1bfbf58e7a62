/*
 * Translates player and card global events into named DoMethod calls with a fixed argument count
 * per event, and turns card presses and finished init, pull and push actions into button or end_
 * events for the active logic.
 */
using UnityEngine;

public class PlayerAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// Each case reads a fixed number of arguments, so the event must carry at least that
			// many; on_player_init and on_player_sync need four and three.
			case "on_player_name" : DoMethod("SetPlayerName", args[0], args[1]);
				break;
				
			case "on_player_init" : DoMethod("PlayerCardInit", args[0], args[1], args[2], args[3]);
				break;
				
			case "on_player_sync" : DoMethod("PlayerCardSync", args[0], args[1], args[2]);
				break; 
				
			case "on_player_pull" : DoMethod("PlayerCardPull", args[0], args[1]);
				break;
				
			case "on_player_info" : DoMethod("PlayerCurrentInfo", args[0], args[1]);
				break;
				
			case "on_player_show" : DoMethod("PlayerCardShow", args[0], args[1]);
				break;
				
			case "on_select_bone" : DoMethod("SelectCard", args[0]);
				break;
				
			case "on_select_reset" : DoMethod("SelectReset");
				break;
				
			case "on_reset" : DoMethod("PlayerReset");
				break;
				
			case "on_player_sort" : DoMethod("PlayerCardSort", args[0]);
				break;
			
			case "on_player_reverse_card" : DoMethod("ReverseCard", args[0]);
				break;
		}
	}
	
	#endregion

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// A card press becomes a button event tagged card, with the three card arguments
			// appended after the tag.
			case "on_button_card" : SendActiveLogic("button", "card", args[0], args[1], args[2]);
				break;

			
			case "on_player_init" : SendActiveLogic("end_player_init", args[0]);
				break;
				
			case "on_player_pull" : SendActiveLogic("end_player_pull", args[0], args[1]);
				break;
				
			case "on_player_push" : SendActiveLogic("end_player_push", args[0], args[1]);
				break;
		}
		return;
	}
}
