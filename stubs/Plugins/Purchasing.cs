// Stand-in for the in-app billing service (Unity IAP): the store answers, but every purchase is
// declined as unpaid.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum ProductType { Consumable, NonConsumable, Subscription }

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
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
    }

    public class ProductCollection
    {
        internal List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    /// <summary>
    /// Store-specific ids of one product, by store name.
    /// </summary>
    public class IDs : IEnumerable
    {
        internal Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            byStore[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return byStore.GetEnumerator();
        }
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The stand-in is an Android store, so a product's store id is its Google Play one.
            products.Add(new Product { definition = new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs.byStore[GooglePlay.Name] } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController { listener = listener };
            controller.products.all.AddRange(builder.products);
            // Here OnInitialized runs synchronously inside Initialize with every added product,
            // whereas Unity IAP reports back later and can call OnInitializeFailed instead.
            listener.OnInitialized(controller, controller);
        }

        class StoreController : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Purchase declined: " + product.definition.id);
                // Every purchase fails at once with PaymentDeclined and this stub never calls
                // ProcessPurchase, whereas the real store shows a purchase flow and reports a paid
                // product through ProcessPurchase.
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    /// <summary>
    /// A button that buys productId when the Button on its object is clicked; the purchase is declined
    /// through onPurchaseFailed.
    /// </summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Start()
        {
            Button button = GetComponent<Button>();
            if (button) button.onClick.AddListener(PurchaseProduct);
        }

        public void PurchaseProduct()
        {
            Product product = new Product { definition = new ProductDefinition { id = productId, storeSpecificId = productId } };
            Debug.Log("Purchase declined: " + productId);
            // The button declines without going through any store, so onPurchaseComplete is never
            // invoked here.
            onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
