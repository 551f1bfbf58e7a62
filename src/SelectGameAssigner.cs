/*
 * Shows or hides its target on on_select_show and on_select_hide, and relays each result by name
 * with its first argument.
 */
using UnityEngine;

public class SelectGameAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_select_show" : Do("Show", args.Args);
				break;
				
			case "on_select_hide" : Do("Hide", args.Args);
				break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		SendActiveLogic(args.EventName, args[0]);
	}
	#endregion
}
