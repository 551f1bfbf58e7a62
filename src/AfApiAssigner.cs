/*
 * Bridges logic events and the API component: an on_afapi_request event forwards its arguments to
 * Do, and each result goes to the active controller's Do with its event name.
 */
using UnityEngine;
using ru.evrevex.utils;

public class AfApiAssigner : AssignerBase, IAssigner {
	
	
	

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args) {
		switch (args.EventName) {
		case "on_afapi_request": this.Do ("Do", new object[] { args.Args }); break;
		}
	}
	


	protected override void HandleOnResult (object sender, LogicEventArgs args) { 
		((Logic.ILogicController)this.Controller).Active.Do (U.Insert<object> (args.Args, args.EventName, 0));
	}
}
