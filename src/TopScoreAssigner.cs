/*
 * Routes top-score global events. Show and hide pass on all arguments, "on_top_score_set" passes
 * the first argument to "SetData", and each result is relayed through SendActiveLogic.
 */
using UnityEngine;

public class TopScoreAssigner : AssignerBase, IAssigner 
{  
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName) 
		{
		case "on_top_score_show":
			Do("Show",args.Args);
			break;
		case "on_top_score_hide":
			Do("Hide",args.Args);
			break;
		case "on_top_score_set":
			DoMethod("SetData",args[0]);
			break;
		}
	}

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		SendActiveLogic(args.EventName,args[0]);
	}
	#endregion
}
