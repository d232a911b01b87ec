// Stand-in for the engine's in-app purchase package (the store is not here). It answers as a store
// that sells every product it is asked for, with no price list: a purchase is declined, unless a
// test's own call has set it to pay.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IExtensionProvider { }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ProductDefinition {
        public string id;
    }

    public class ProductMetadata {
        public string localizedPriceString = "";
    }

    public class Product {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }

    public class ProductCollection {
        internal List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder {
        internal ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            Product p = new Product();
            p.definition.id = id;
            products.all.Add(p);
            return this;
        }
    }

    public static class UnityPurchasing {
        private static bool pays;

        /// <summary>For a test's own host only: the store then pays instead of declining.</summary>
        public static void SetPaysForTest(bool value) { pays = value; }

        /// <summary>The store answers on the next frame with every product it was given.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            StoreController c = new StoreController { listener = listener, products = builder.products };
            EngineLoop.Later(() => listener.OnInitialized(c, c));
        }

        private class StoreController : IStoreController, IExtensionProvider {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            /// <summary>The store's dialog takes a second to answer.</summary>
            public void InitiatePurchase(Product product) {
                EngineLoop.Later(() => {
                    if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                    else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }, 1);
            }
        }
    }
}
