using System.Collections.Generic;
using System.Linq;

namespace Logic.IosStore
{
    /// <summary>
    /// An item of the shop: a card deck bought with the balance, or an item bought with money.
    /// </summary>
    public class ItemModel
    {
        public ItemModel(string itemId, int price, bool forMoney, bool owned = false)
        {
            ItemId = itemId;
            Price = price;
            ForMoney = forMoney;
            Owned = owned;
        }

        public string ItemId { get; set; }

        public int Price { get; set; }

        public bool ForMoney { get; set; }

        public bool Owned { get; set; }
    }

    public class ItemCollection : List<ItemModel>
    {
        public const string AdRemoval = "ru.evrevex.sevens.noads";

        /// <summary>
        /// The four card decks (the satin one owned from the start) and the ad removal.
        /// </summary>
        public ItemCollection()
        {
            Add(new ItemModel("ru.evrevex.sevens.atlasnaya", 0, false, true));
            Add(new ItemModel("ru.evrevex.sevens.rococo", 200, false));
            Add(new ItemModel("ru.evrevex.sevens.eezsee", 300, false));
            Add(new ItemModel("ru.evrevex.sevens.russian", 400, false));
            Add(new ItemModel(AdRemoval, 99, true));
        }

        public ItemModel this[string itemId]
        {
            get { return this.FirstOrDefault(item => item.ItemId == itemId); }
        }
    }

    /// <summary>
    /// The billing's receipts that the server has not granted yet: item id and receipt.
    /// </summary>
    public class ReceiptCollection : List<KeyValuePair<string, string>>
    {
    }
}
