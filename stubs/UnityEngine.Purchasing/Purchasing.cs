// Stand-in for Unity IAP (a billing service, not rebuilt): products for the ids registered, priced
// from the setting ARCADE_IAP_PRICES ("id=1.99,id=4.99"; 0.99 otherwise), ready at once. Every
// purchase fails as unpaid, on the next frame, unless a test sets PaymentsSucceed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition { public string id; public string storeSpecificId; public ProductType type; }
    public class ProductMetadata { public decimal localizedPrice; public string localizedPriceString, isoCurrencyCode, localizedTitle, localizedDescription; }
    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt, transactionID;
        public bool availableToPurchase = true;
        public bool hasReceipt { get { return receipt != null; } }
    }
    public class ProductCollection
    {
        internal List<Product> list = new List<Product>();
        public Product[] all { get { return list.ToArray(); } }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs { public Product purchasedProduct { get; internal set; } }

    public interface IExtensionProvider { }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule { public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); } }
    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type }); return this; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Makes purchases pay; only a test's own call sets it.</summary>
        public static bool PaymentsSucceed;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener };
            var prices = (Environment.GetEnvironmentVariable("ARCADE_IAP_PRICES") ?? "").Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => decimal.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
            foreach (ProductDefinition d in builder.definitions)
            {
                decimal price = prices.TryGetValue(d.id, out decimal v) ? v : 0.99m;
                store.products.list.Add(new Product { definition = d, metadata = new ProductMetadata { localizedPrice = price, localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), isoCurrencyCode = "USD", localizedTitle = d.id } });
            }
            // OnInitialized runs here before Initialize returns, unlike Unity IAP, which reports
            // initialization later, once the store answers.
            listener.OnInitialized(store, new Extensions());
        }

        class Extensions : IExtensionProvider { }

        class Store : IStoreController
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
            public void InitiatePurchase(Product product)
            {
                Engine.Later(() =>
                {
                    if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                    if (!PaymentsSucceed) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    product.transactionID = Guid.NewGuid().ToString("N");
                    string payload = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> {
                        { "json", Newtonsoft.Json.JsonConvert.SerializeObject(new { orderId = product.transactionID, productId = product.definition.id }) }, { "signature", "stand-in" } });
                    product.receipt = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", product.transactionID }, { "Payload", payload } });
                    // The PurchaseProcessingResult the listener returns is dropped here, unlike
                    // Unity IAP, where Pending keeps the transaction open and delivers it again
                    // until ConfirmPendingPurchase is called.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }
            /// <summary>
            /// The body is empty in this stub, unlike Unity IAP, where this call completes a
            /// pending transaction with the store.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
        }
    }
}
