using System.Collections.Generic;
using LitJson;
using Logic.Sevens;

namespace Logic.IosStore
{
    /// <summary>
    /// Shared by the shop's blocks: the requests to the store server and the shop screen.
    /// </summary>
    public abstract class AppShopBlock : SevensUnityLogicAdvanced
    {
        protected ItemCollection Shop
        {
            get { return Controller.shop ?? (Controller.shop = new ItemCollection()); }
        }

        protected void Request(string name, params object[] args)
        {
            var arguments = new Dictionary<string, object> { { "uuid", AFJsonRpc.DeviceUID } };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                arguments[(string)args[i]] = args[i + 1];
            }
            DoGlobalEvent("on_afapi_request", name, arguments, "POST");
        }

        protected void ShowShop()
        {
            DoGlobalEvent("on_shop_show", Shop, Controller.Balance, SaveData.Get("choose_game_board", "ru.evrevex.sevens.atlasnaya"));
        }

        /// <summary>
        /// Marks owned the items that an answer lists.
        /// </summary>
        protected void Own(JsonData items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Grant((string)items[i]);
            }
        }

        protected void Grant(string itemId)
        {
            var item = Shop[itemId];
            if (item == null)
            {
                return;
            }
            item.Owned = true;
            if (itemId == ItemCollection.AdRemoval)
            {
                SaveData.Set("purchase_adt", 1);
                MainSettings.AdvertisingEnabled = false;
            }
        }

        /// <summary>
        /// A refused or failed request ends in a message; its close returns to appshopready.
        /// </summary>
        public override void Response(params object[] args)
        {
            if (args[0] as string == "response_jsonrpc")
            {
                Answer((JsonData)args[1]);
            }
            else
            {
                SetActiveLogic("appshopmessage", args[0] as string == "response_jsonrpc_rpcerror"
                    ? GameTextManager.textNotEnoughMoney : GameTextManager.textNoConnection);
            }
        }

        protected virtual void Answer(JsonData data)
        {
        }
    }

    /// <summary>
    /// Opens the shop, then asks the server for the balance and the decks owned.
    /// </summary>
    public class AppShopInit : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            ShowShop();
            DoGlobalEvent("on_curtain_back_set", 0.5f, 1.5f);
            DoGlobalEvent("on_curtain_fore_set", 0f, 0.5f);
            SetActiveLogic("appshoprestorelocalbuy");
        }
    }

    /// <summary>
    /// The device's balance and owned decks, from the server.
    /// </summary>
    public class AppShopRestoreLocalBuy : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            Request("send_restore_local_buy");
        }

        protected override void Answer(JsonData data)
        {
            Controller.Balance = (int)data["balance"];
            Own(data["items"]);
            ShowShop();
            SetActiveLogic("appshopready");
        }
    }

    /// <summary>
    /// The shop waits for a choice: an item's button chooses an owned deck or buys the item.
    /// </summary>
    public class AppShopReady : AppShopBlock
    {
        public override void Button(params object[] args)
        {
            string key = args[1] as string;
            switch (key)
            {
                case "close":
                case "escape":
                    DoGlobalEvent("on_curtain_fore_set", 1f, 0.5f, "end_curtain_lobby");
                    return;
                case "restore":
                    SetActiveLogic("appshoptransactionrestore");
                    return;
            }
            var item = Shop[key];
            if (item == null)
            {
                return;
            }
            if (item.Owned && !item.ForMoney)
            {
                Controller.ChooseBoard = item;
                ShowShop();
            }
            else if (!item.Owned)
            {
                SetActiveLogic(item.ForMoney ? "appshopglobalbuy" : "appshoplocalbuy", item);
            }
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_curtain_lobby")
            {
                DoGlobalEvent("on_shop_hide");
                SetActiveLogic("lobby");
            }
        }
    }

    /// <summary>
    /// A deck bought with the balance; the server refuses it when the balance is short.
    /// </summary>
    public class AppShopLocalBuy : AppShopBlock
    {
        private ItemModel item;

        public override void OnEnter(params object[] args)
        {
            item = (ItemModel)args[0];
            if (Controller.Balance < item.Price)
            {
                SetActiveLogic("appshopmessage", GameTextManager.textNotEnoughMoney);
                return;
            }
            Request("buy_local_item", "item", item.ItemId, "price", item.Price);
        }

        protected override void Answer(JsonData data)
        {
            Controller.Balance = (int)data["balance"];
            Own(data["items"]);
            Controller.ChooseBoard = item;
            ShowShop();
            SetActiveLogic("appshopready");
        }
    }

    /// <summary>
    /// An item bought with money, through billing; its receipt goes to the server.
    /// </summary>
    public class AppShopGlobalBuy : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_shop_but", ((ItemModel)args[0]).ItemId);
        }

        public override void Button(params object[] args)
        {
            switch (args[1] as string)
            {
                case "purchase_ok":
                    SetActiveLogic("appshopsendreceipt");
                    break;
                case "purchase_fail":
                    SetActiveLogic("appshopmessage", TextManager.GetString("Failed, try again later!"));
                    break;
            }
        }
    }

    /// <summary>
    /// Sends each receipt in Controller.receipts; the server grants its item.
    /// </summary>
    public class AppShopSendReceipt : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            SendNext();
        }

        protected override void Answer(JsonData data)
        {
            Grant((string)data["item"]);
            Controller.receipts.RemoveAt(0);
            SendNext();
        }

        private void SendNext()
        {
            if (Controller.receipts.Count == 0)
            {
                ShowShop();
                SetActiveLogic("appshopready");
                return;
            }
            var receipt = Controller.receipts[0];
            Request("send_receipt", "item", receipt.Key, "receipt", receipt.Value);
        }
    }

    /// <summary>
    /// Restores the purchases: billing's receipts, the money items the server granted, then the
    /// balance and decks.
    /// </summary>
    public class AppShopTransactionsRestore : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_shop_restory");
        }

        public override void Button(params object[] args)
        {
            if (args[1] as string == "restore_done")
            {
                Request("send_restore_receipts");
            }
        }

        protected override void Answer(JsonData data)
        {
            Own(data["items"]);
            SetActiveLogic(Controller.receipts.Count > 0 ? "appshopsendreceipt" : "appshoprestorelocalbuy");
        }
    }

    /// <summary>
    /// A message; its close returns to appshopready.
    /// </summary>
    public class AppShopMessage : AppShopBlock
    {
        public override void OnEnter(params object[] args)
        {
            DoGlobalEvent("on_message_show", args[0]);
        }

        public override void End(params object[] args)
        {
            if (args[0] as string == "end_message_close")
            {
                DoGlobalEvent("on_message_hide");
                SetActiveLogic("appshopready");
            }
        }
    }

    /// <summary>
    /// A money purchase made at once, as in appshopglobalbuy.
    /// </summary>
    public class AppShopFastBuy : AppShopGlobalBuy
    {
    }
}
