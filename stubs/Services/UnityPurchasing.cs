// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products it was given,
// prices them from its own listing (StoreListing.json beside the program) and declines every
// purchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        /// <summary>
        /// Unity IAP has more reasons, such as a cancelled purchase, an unavailable product or a
        /// duplicate transaction; this stub only ever reports PaymentDeclined.
        /// </summary>
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        // Initialization never fails here, so no reason is ever given.
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// A product's id in each store, keyed by store name.
    /// </summary>
    public class IDs : IEnumerable
    {
        private readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                idsByStore[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return idsByStore.GetEnumerator();
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The type and the store ids are dropped and the definition keeps only the id, whereas
            // Unity IAP records both on the product's definition.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    /// <summary>A product's price as the store's listing gives it; 0 and no text when unlisted.</summary>
    public class ProductMetadata
    {
        [JsonProperty("id")] internal string id;
        [JsonProperty("price")] public decimal localizedPrice { get; private set; }
        [JsonProperty("priceText")] public string localizedPriceString { get; private set; } = string.Empty;
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Fixed at true here; in Unity IAP it depends on what the store returned for the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata ?? new ProductMetadata();
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions, List<ProductMetadata> listing)
        {
            foreach (ProductDefinition definition in definitions)
                products.Add(new Product(definition, listing.FirstOrDefault(entry => entry.id == definition.id)));
        }

        /// <summary>
        /// The product with this id, or null when the store does not know it.
        /// </summary>
        public Product WithID(string id)
        {
            return products.Find(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        private static bool approvePurchases;

        /// <summary>
        /// Hands the listener a controller for the builder's products at once, priced from the
        /// listing file.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("UnityPurchasing.Initialize: " + builder.products.Count + " products");
            // Unity IAP answers later, through OnInitialized or OnInitializeFailed; here the
            // answer comes before this returns, and a missing or unreadable listing file throws
            // out of Initialize without the listener hearing anything.
            string listing = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreListing.json"));
            listener.OnInitialized(new StoreController(listener, builder.products, JsonConvert.DeserializeObject<List<ProductMetadata>>(listing)), new ExtensionProvider());
        }

        /// <summary>
        /// TEST ONLY, not part of Unity IAP: when on, purchases are approved (the listener's
        /// ProcessPurchase is called) instead of declined. Off unless a test turns it on.
        /// </summary>
        public static void ApprovePurchasesForTest(bool approve)
        {
            approvePurchases = approve;
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public StoreController(IStoreListener listener, IEnumerable<ProductDefinition> definitions, List<ProductMetadata> listing)
            {
                this.listener = listener;
                products = new ProductCollection(definitions, listing);
            }

            public void InitiatePurchase(Product product)
            {
                if (approvePurchases)
                {
                    Debug.Log("IStoreController.InitiatePurchase: " + product.definition.id + " approved (test)");
                    // The returned result is ignored, so Pending counts as Complete; Unity IAP
                    // keeps a pending purchase open until it is confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    Debug.Log("IStoreController.InitiatePurchase: " + product.definition.id + " declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }

        private class ExtensionProvider : IExtensionProvider
        {
            private readonly AppleExtensions apple = new AppleExtensions();

            public T GetExtension<T>()
            {
                if (apple is T)
                    return (T)(object)apple;
                return default(T);
            }
        }

        private class AppleExtensions : IAppleExtensions
        {
            /// <summary>
            /// Nothing was ever bought, so the restore succeeds without restoring anything.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("IAppleExtensions.RestoreTransactions: nothing to restore");
                callback(true);
            }
        }
    }
}
