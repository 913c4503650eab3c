// Stand-in for Unity IAP's set-up and store (UnityEngine.Purchasing): StandardPurchasingModule, ConfigurationBuilder,
// UnityPurchasing.Initialize, and an offline store. Purchases are declined unless a test sets StoreStandIn.StorePays;
// Apple restore finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null) instance = new StandardPurchasingModule();
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules passed in are ignored here; in Unity IAP the module chooses which store
            // the builder sets up.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.definitions) products.Add(new Product(d, true));
            StandInStore store = new StandInStore(listener, new ProductCollection(products));
            // Initialization finishes inside this call and never fails, with every product marked
            // available; Unity IAP reports back later, through OnInitialized or
            // OnInitializeFailed.
            listener.OnInitialized(store, store);
        }
    }

    // Stub-only switch for tests: when true, the store takes payment and the purchase goes through.
    public static class StoreStandIn
    {
        public static bool StorePays;
    }

    class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            else if (StoreStandIn.StorePays)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) callback(true);
        }
    }
}
