// Stand-in for Unity IAP (UnityEngine.Purchasing), the in-app store: it initializes a listener
// with the products its builder was given, prices them from the Catalogue, and takes no money:
// a purchase fails with the payment declined and no product has a receipt, unless a test marked
// the product as paid (Catalogue.MarkPaid).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>Host class (not IAP API): what the store knows about its products.</summary>
    public static class Catalogue
    {
        /// <summary>Product id -> localized price string (set by the example).</summary>
        public static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static readonly HashSet<string> paid = new HashSet<string>();

        /// <summary>Marks a product as paid by the player: it gets a receipt and its purchases pass.</summary>
        public static void MarkPaid(string id) { paid.Add(id); }
        public static void Reset() { prices.Clear(); paid.Clear(); }
        internal static bool IsPaid(string id) { return paid.Contains(id); }
    }

    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool hasReceipt { get { return Catalogue.IsPaid(definition.id); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }
        public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>Asks the store for earlier purchases; their receipts come back and the callback tells success.</summary>
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with the builder's products, or OnInitializeFailed when it has none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var list = new List<Product>();
            foreach (ProductDefinition d in builder.products)
            {
                string price;
                Catalogue.prices.TryGetValue(d.id, out price);
                list.Add(new Product(d, new ProductMetadata(price ?? "")));
            }
            var store = new Store(listener, new ProductCollection(list));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                if (product == null || products.WithID(product.definition.id) != product)
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                else if (!Catalogue.IsPaid(product.definition.id))
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                else
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T extension ? extension : default(T);
            }

            // Restored purchases are the paid ones, whose receipts the products already show.
            public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
        }
    }
}
