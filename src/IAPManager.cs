using System;
using System.Linq;
using Assets.Scripts.Data;
using UnityEngine.Purchasing;

namespace App.Game.Solitaire.Scripts
{
    /// <summary>
    /// A product of the store, with its id in each market.
    /// </summary>
    public class MarketProduct
    {
        public string Id;
        public string WindowsStoreProductId;
        public string IosStoreProductId;
        public string GooglePlayProductId;
        public string AmazonStoreProductId;
        public ProductType Type;
    }

    public class IAPSettings
    {
        public bool SandboxEnabled;
        public string GooglePublicKey;
        public MarketProduct[] Products;
    }

    /// <summary>
    /// The in-app purchase layer over the store: buys a product by its id and reports the result.
    /// A paid subscription sets how long the ads stay removed.
    /// </summary>
    public class IAPManager
    {
        public static IAPManager Instance { get; private set; }

        public event Action<Product, PurchaseFailureReason> OnPurchaseFailed;
        public event Action<PurchaseEventArgs> OnProcessPurchase;
        public event Action OnPurchasingDisabled;

        private Product[] products;

        public static void Initialize(IAPSettings settings)
        {
            // Each call replaces Instance, so handlers attached to an earlier instance stop
            // getting events. Only the Google Play id goes into the definition.
            Instance = new IAPManager
            {
                products = settings.Products
                    .Select(p => new Product(new ProductDefinition(p.Id, p.GooglePlayProductId, p.Type)))
                    .ToArray()
            };
        }

        public Product[] GetProducts()
        {
            return products;
        }

        public void Purchase(string id)
        {
            var product = products.FirstOrDefault(p => p.definition.id == id);
            // An unknown id fails with ProductUnavailable and a null product, so failure handlers
            // must accept null.
            if (product == null)
            {
                if (OnPurchaseFailed != null) OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            var paidUntil = Store.Charge(product);
            // No paid-until value means the charge did not go through, and nothing is granted.
            if (paidUntil == null)
            {
                if (OnPurchaseFailed != null) OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            // Ad removal is recorded before OnProcessPurchase is raised, so handlers see the
            // updated player data.
            if (product.definition.type == ProductType.Subscription)
            {
                PlayerData.Instance.RemovdAdByApple(paidUntil.Value);
            }
            if (OnProcessPurchase != null) OnProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
