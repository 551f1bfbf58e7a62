/*
 * Subclasses UniversalAssigner and, as written, only delegates both event handlers to the base
 * implementations unchanged.
 */
using UnityEngine;

public class UniversalAdvancedAssigner : UniversalAssigner, IAssigner
{
	#region IAssigner implementation

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		base.HandleOnGlobalEvent (sender, args);
	}



	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{
		base.HandleOnResult (sender, args);
	}

	#endregion

	 
}
