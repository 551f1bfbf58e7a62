/*
 * Runs timed waits for the logic layer, each as a coroutine that sends a callback event when done,
 * and reports the Escape key as a button press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUnitAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			// The callback name defaults to end_wait_pause when only the timeout is given.
			case "on_wait_pause" : StartCoroutine(WaitPause((float)args[0], args.Args.Length > 1 ? (args[1] as string) : "end_wait_pause"));
				break;
				
			case "on_wait_frame":  StartCoroutine(WaitFrame((int)args[0], args.Args.Length > 1 ? (args[1] as string) : "end_wait_frame"));
				break;
		}
	}
	
	private IEnumerator WaitPause(float timeout, string callback)
	{
		yield return new WaitForSeconds(timeout);
		SendActiveLogic(callback, timeout);
		yield break;
	}

	private IEnumerator WaitFrame(int count, string callback)
	{
		// Post-decrement leaves count at -1 on exit for any non-negative start, and that -1 is
		// what the callback carries.
		while(count-- > 0)
			yield return new WaitForEndOfFrame();
		
		SendActiveLogic(callback, count);
		yield break;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			SendActiveLogic("button", "escape");
	}
	#endregion
}
