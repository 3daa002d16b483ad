// Stand-in for the billing SDK (UnityEngine.Purchasing): the store refuses every purchase, unpaid.
// Only a test's own call to Store.PayForTests makes it pay; no start, setting or date does.
using System;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Subscription }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public string transactionID { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class Store
    {
        static bool pays;
        static int transactions;

        /// <summary>For tests only: makes the store accept the purchases that follow.</summary>
        public static void PayForTests(bool accept) => pays = accept;

        /// <summary>
        /// Asks the store to charge for the product. Null when it is refused; else the time the
        /// purchase is paid until: a month on for a subscription, for ever for anything else.
        /// </summary>
        public static DateTime? Charge(Product product)
        {
            if (!pays) return null;
            product.transactionID = "T" + (++transactions);
            return product.definition.type == ProductType.Subscription ? DateTime.UtcNow.AddMonths(1) : DateTime.MaxValue;
        }
    }
}
