/*
 * Turns RPC global events into named DoMethod calls with their positional arguments, and
 * translates response events into response_ok, response_error or response_http_error for the
 * active logic.
 */
using UnityEngine;

public class JsonRpcAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_rpc_init": 
				DoMethod("Init", args[0], args[1]);
				break;
			
			case "on_rpc_get_top" :
				DoMethod("GetTop");
				break;
				
			case "on_rpc_set_name" :
				DoMethod("SetName", args[0]);
				break;
				
			case "on_rpc_set_score" :
				DoMethod("SetScore", args[0]);
				break;
				
			case "on_rpc_get_statistic" :
				DoMethod("GetStatistic");
				break;
				
			case "on_rpc_set_statistic" :
				DoMethod("SetStatistic", args[0], args[1], args[2], args[3]);
				break;
		}
	}
	
	
	#endregion

	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		// The three checks are independent ifs; an event matching none is dropped, and only its
		// first argument is forwarded.
		if (args.EventName == "on_response")
			SendActiveLogic("response_ok", args[0]);
		
		if (args.EventName == "error_response")
			SendActiveLogic("response_error", args[0]);
		
		if (args.EventName == "error_http")
			SendActiveLogic("response_http_error", args[0]);
	}
}
