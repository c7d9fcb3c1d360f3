// Stand-in for Unity IAP: no store; every purchase fails as unpaid unless a test sets StandInStore.PayNextPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        public static bool PayNextPurchase;
        public static Dictionary<string, string> Prices = new Dictionary<string, string>();
    }

    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        /// <summary>
        /// The module arguments are ignored.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] more) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(Product.Make(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        internal string id;
        // Null unless a test set a price for the product.
        public string localizedPriceString => StandInStore.Prices.TryGetValue(id, out string p) ? p : null;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        internal static Product Make(string id, ProductType type) =>
            new Product { definition = new ProductDefinition { id = id, type = type }, metadata = new ProductMetadata { id = id } };
    }

    public class ProductCollection
    {
        internal List<Product> list;
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    class StandInController : IStoreController, IExtensionProvider
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }
        public void InitiatePurchase(string productId)
        {
            Product p = products.WithID(productId);
            if (p != null && StandInStore.PayNextPurchase)
            {
                StandInStore.PayNextPurchase = false;
                // The result is ignored here, so a Pending purchase is never redelivered, unlike
                // Unity IAP.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
            }
            else listener.OnPurchaseFailed(p ?? Product.Make(productId, ProductType.Consumable), PurchaseFailureReason.PaymentDeclined);
        }
    }

    public static class UnityPurchasing
    {
        // Initialization succeeds at once with the configured products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var c = new StandInController { listener = listener, products = new ProductCollection { list = builder.products } };
            listener.OnInitialized(c, c);
        }
    }
}
