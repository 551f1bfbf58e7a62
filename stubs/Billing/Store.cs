// Stand-in for the app store's billing service: it answers unpaid. A purchase raises no Purchased
// (it is refused) and a restore finds nothing, unless a test's own call (PayForTests) makes it
// pay; then a purchase is granted with a receipt and a restore finds the items bought so.
using System;
using System.Collections.Generic;

namespace Billing
{
    public static class Store
    {
        private static readonly List<string> bought = new List<string>();
        private static bool paying;

        /// <summary>
        /// An item bought: its id and its receipt.
        /// </summary>
        public static event Action<string, string> Purchased;

        /// <summary>
        /// For tests only: true makes purchases go through; false answers unpaid again and forgets
        /// what was bought.
        /// </summary>
        public static void PayForTests(bool pay)
        {
            paying = pay;
            if (!pay)
            {
                bought.Clear();
            }
        }

        public static void Purchase(string itemId)
        {
            if (!paying)
            {
                return;
            }
            bought.Add(itemId);
            Purchased?.Invoke(itemId, Receipt(itemId));
        }

        /// <summary>
        /// Raises Purchased again for each item bought.
        /// </summary>
        public static void Restore()
        {
            foreach (var itemId in bought.ToArray())
            {
                Purchased?.Invoke(itemId, Receipt(itemId));
            }
        }

        private static string Receipt(string itemId)
        {
            return "receipt:" + itemId;
        }
    }
}
