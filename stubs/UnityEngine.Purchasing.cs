// Stand-in for Unity IAP (UnityEngine.Purchasing, the classic IStoreListener API). The store here
// is StoreSimulator: it knows the products it is configured with and answers the listener a frame
// later. It answers unpaid: a purchase fails (no receipt) unless a test's own call approves
// purchases, and a product has a receipt only if a test gave it one.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3, UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7 }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) m_Ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored in this stub; in Unity they choose the stores that the builder
        /// configures.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { m_Products.Add(new ProductDefinition(id, type)); return this; }
        /// <summary>
        /// storeIDs is dropped here, so a product keeps its one id; Unity maps it to each store's
        /// own id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) { return AddProduct(id, type); }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true in this stub; in Unity it reflects the product's store metadata after
        /// initialization.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return StoreSimulator.s_Receipts.Contains(definition.id); } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_All = new List<Product>();
        public Product[] all { get { return m_All.ToArray(); } }
        public Product WithID(string id) { return m_All.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreSimulator.s_Listener = listener;
            StoreSimulator.s_Controller = new StoreSimulator.Controller(builder.m_Products);
            StoreSimulator.s_Answers.Enqueue(StoreSimulator.AnswerInitialize);
            Engine.Report("IAP: store initializing " + builder.m_Products.Count + " product(s)");
        }
    }

    /// <summary>
    /// The store of this stand-in. At each launch it answers the registered listener again, as the
    /// real store answers a new process. Unpaid unless a test's own call approves or gives a receipt.
    /// </summary>
    public static class StoreSimulator
    {
        internal static IStoreListener s_Listener;
        internal static Controller s_Controller;
        internal static readonly HashSet<string> s_Receipts = new HashSet<string>();
        internal static readonly Queue<Action> s_Answers = new Queue<Action>();

        /// <summary>Test only: whether the store takes payment. Off at every launch.</summary>
        public static bool ApprovePurchases;
        /// <summary>Test only: whether the store fails to initialize. Off at every launch.</summary>
        public static bool FailInitialization;
        /// <summary>Test only: the store holds a receipt for this product (a purchase made earlier).</summary>
        public static void GiveReceipt(string productId) { s_Receipts.Add(productId); }

        internal static void Launch()
        {
            ApprovePurchases = false;
            FailInitialization = false;
            s_Receipts.Clear();
            s_Answers.Clear();
            if (s_Listener != null) s_Answers.Enqueue(AnswerInitialize);
        }

        internal static void Deliver()
        {
            int n = s_Answers.Count;
            for (int i = 0; i < n; i++) s_Answers.Dequeue()();
        }

        internal static void AnswerInitialize()
        {
            if (FailInitialization)
            {
                Engine.Report("IAP: initialization failed");
                s_Listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
            }
            else
            {
                Engine.Report("IAP: initialized");
                s_Listener.OnInitialized(s_Controller, s_Controller);
            }
        }

        internal class Controller : IStoreController, IExtensionProvider
        {
            readonly ProductCollection m_Products = new ProductCollection();
            public Controller(List<ProductDefinition> defs)
            { foreach (ProductDefinition d in defs) m_Products.m_All.Add(new Product { definition = d }); }
            public ProductCollection products { get { return m_Products; } }
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }

            public void InitiatePurchase(Product product)
            {
                Engine.Report("IAP: purchase of " + product.definition.id + " requested");
                s_Answers.Enqueue(() =>
                {
                    if (ApprovePurchases)
                    {
                        s_Receipts.Add(product.definition.id);
                        Engine.Report("IAP: purchase of " + product.definition.id + " approved");
                        // The listener's result is ignored, so a Pending answer is never delivered
                        // again, while Unity keeps re-sending a pending purchase until it is
                        // confirmed.
                        s_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        Engine.Report("IAP: purchase of " + product.definition.id + " declined (unpaid)");
                        s_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                });
            }
        }
    }
}
