/*
 * Shows or hides its target on rules events and reports on_button results to the active logic as
 * button events.
 */
using UnityEngine;

public class RulesAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_rules_show" :	Do("Show", args.Args);
				break;
				
			case "on_rules_hide" :  Do("Hide", args.Args);
				break;
		}
	}

	#endregion

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		// Any other result name is ignored.
		if (args.EventName == "on_button")
			SendActiveLogic("button", args[0]);

		return;
	}
}
