using System;
using System.Collections.Generic;
using System.Linq;
using Logic.IosStore;
using Logic.Sevens;
using UnityEngine;

/// <summary>
/// The shop screen: a button per item, named by its ItemId, showing its price, whether it is owned
/// and which deck is chosen; the balance; restore and close.
/// </summary>
public class ShopController : ButtonPanel
{
    public TextMesh balance;

    private readonly Dictionary<string, tk2dSimpleButton> items = new Dictionary<string, tk2dSimpleButton>();

    /// <summary>
    /// args: the items, the balance and the chosen deck's ItemId.
    /// </summary>
    public override void Show(params object[] args)
    {
        var shop = (ItemCollection)args[0];
        foreach (var item in shop)
        {
            if (!items.ContainsKey(item.ItemId))
            {
                var button = new GameObject(item.ItemId);
                button.transform.SetParent(transform, false);
                button.AddComponent<TextMesh>();
                button.AddComponent<BoxCollider>();
                items[item.ItemId] = button.AddComponent<tk2dSimpleButton>();
                items[item.ItemId].OnClickEnable += HandleOnClickEnable;
            }
            items[item.ItemId].GetComponent<TextMesh>().text = item.Owned ? (item.ForMoney ? "bought" : "owned") : item.Price.ToString();
        }
        balance.text = args[1].ToString();
        SelectItem(args[2]);
        base.Show(args);
    }

    /// <summary>
    /// Marks the chosen deck.
    /// </summary>
    public void SelectItem(object itemId)
    {
        foreach (var item in items)
        {
            var label = item.Value.GetComponent<TextMesh>();
            label.text = label.text.Replace(" chosen", string.Empty) + (item.Key == (string)itemId ? " chosen" : string.Empty);
        }
    }
}

/// <summary>
/// The shop's billing: buys and restores money items through the store's billing service, puts
/// their receipts into the controller's receipts, and reports purchase_ok, purchase_fail or
/// restore_done.
/// </summary>
public class ShopBilling : GameComponent
{
    private SevensController controller;

    public override event DLogicEvent OnResult;

    public void Init(SevensController sevensController)
    {
        controller = sevensController;
    }

    public void BuyItem(string itemId)
    {
        bool bought = false;
        Action<string, string> purchased = (id, receipt) => bought = Keep(id, receipt);
        Billing.Store.Purchased += purchased;
        Billing.Store.Purchase(itemId);
        Billing.Store.Purchased -= purchased;
        OnResult(this, new LogicEventArgs("billing", bought ? "purchase_ok" : "purchase_fail"));
    }

    public void RestoreItem()
    {
        Action<string, string> purchased = (id, receipt) => Keep(id, receipt);
        Billing.Store.Purchased += purchased;
        Billing.Store.Restore();
        Billing.Store.Purchased -= purchased;
        OnResult(this, new LogicEventArgs("billing", "restore_done"));
    }

    private bool Keep(string itemId, string receipt)
    {
        controller.receipts.Add(new KeyValuePair<string, string>(itemId, receipt));
        return true;
    }
}
