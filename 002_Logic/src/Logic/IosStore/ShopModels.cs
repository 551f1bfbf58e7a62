namespace Logic.IosStore
{
    public class ItemModel
    {
        public string ItemId { get; set; }
    }

    public class ItemCollection
    {
    }

    public class ReceiptCollection
    {
    }
}
