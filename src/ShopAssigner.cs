/*
 * Dispatches shop events to Do and DoMethod, some with a ShopController-qualified name and some
 * without, and reports every shop result as a button event.
 */
using UnityEngine;

public class ShopAssigner : AssignerBase, IAssigner
{
	#region IAssigner implementation
	
	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_shop_show" : Do("ShopController.Show", args.Args);
				break;
				
			case "on_shop_hide" : Do("ShopController.Hide", args.Args);
				break;
				
			case "on_shop_select" : DoMethod("ShopController.SelectItem", args[0]);
				break;
				
			case "on_shop_but" : DoMethod("BuyItem", args[0]);
				break;
				
			case "on_shop_restory" : DoMethod("RestoreItem");
				break;
				
			case "on_init_unibill" : DoMethod("Init", args[0]);
				break;
		}
	}


	protected override void HandleOnResult (object sender, LogicEventArgs args)
	{

		// The result's own name is discarded; only its first argument reaches the logic.
		SendActiveLogic("button", args[0]);
	}



	#endregion

}
