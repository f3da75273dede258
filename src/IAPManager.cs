using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    public static IAPManager instance = null;

    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // General product identifiers and their store-specific counterparts.
    public const string pNoAds                  = "no_ads";

    public const string pNoAdsAppStore          = "app_no_ads";
    public const string pNoAdsGooglePlay        = "gp_no_ads";

    public const string pDiamonds500            = "500diamonds";

    public const string pDiamonds500AppStore    = "com.selvatix.stickmanarcher2.diamonds500";
    public const string pDiamonds500GooglePlay  = "com.selvatix.stickmanarcher2.diamonds500";
    public const string pDiamonds1000           = "1000diamonds";

    public const string pDiamonds1000AppStore   = "com.selvatix.stickmanarcher2.diamonds1000";
    public const string pDiamonds1000GooglePlay = "com.selvatix.stickmanarcher2.diamonds1000";

    public bool isPurchaseNoAds = false;

    private void Awake() 
    {
        if(instance == null) 
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitPurchases();
        }
    }

    /// <summary>
    /// Инициализация и установка получения всех покупок сделанных пользователем раньше
    /// </summary>
    private void InitPurchases()
    {
        int purchaseNoAds = PlayerPrefs.GetInt("PurchaseNoAds", 0);
        if(purchaseNoAds == 1) 
        {
            isPurchaseNoAds = true;
        }

        if(m_StoreController == null) InitializePurchasing();
    }

    /// <summary>
    /// Инициализация покупок
    /// </summary>
    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(pNoAds, ProductType.NonConsumable, new IDs { { pNoAdsAppStore, AppleAppStore.Name }, { pNoAdsGooglePlay, GooglePlay.Name } });
        builder.AddProduct(pDiamonds500, ProductType.Consumable, new IDs { { pDiamonds500AppStore, AppleAppStore.Name }, { pDiamonds500GooglePlay, GooglePlay.Name } });
        builder.AddProduct(pDiamonds1000, ProductType.Consumable, new IDs { { pDiamonds1000AppStore, AppleAppStore.Name }, { pDiamonds1000GooglePlay, GooglePlay.Name } });
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Проверка инициализации покупок
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// Выполнение покупки определенного идентификатора товара.
    /// </summary>
    /// <param name="productId">Запись Product identifier может быть 
    /// взята из класса IAPManager(например, IAPManager.pNoAds).</param> 
    public void BuyProductID(string productId)
    {
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase) 
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    
                    m_StoreController.InitiatePurchase(product);
                }
                else 
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized."); 
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    public void RestorePurchases()
    {
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
    {
        Debug.Log("OnInitialized: Completed!");

        m_StoreController        = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error) 
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Метод обработки подтверждение покупки
    /// </summary>
    /// <param name="args">Аргументы.</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        if (args.purchasedProduct.definition.id == pNoAds)
        {
            isPurchaseNoAds = true;
            PlayerPrefs.SetInt("PurchaseNoAds", 1);
        }
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// Метод обработки неудачной попытки покупки
    /// </summary>
    /// <param name="product">Покупаемый объект</param>
    /// <param name="failureReason">Причина по которой покупка не может быть совершена</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
