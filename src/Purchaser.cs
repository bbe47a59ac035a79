using SpilGames.Unity;
using System;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoSingleton<Purchaser>, IStoreListener
{
    public GameObject ShopButton;

    public delegate void ShopInitialized();
    /// <summary>
    /// The event is static, so handlers stay attached regardless of which Purchaser instance raised
    /// it.
    /// </summary>
    public static event ShopInitialized OnShopInitialized;
    private static void fireShopInitialized()
    {
        // Invoking an event with no subscribers would throw, hence the null check.
        if (OnShopInitialized != null)
            OnShopInitialized();
    }

    public delegate void PurchaseSucceeded(Product product);
    public static event PurchaseSucceeded OnPurchaseSucceeded;
    private static void firePurchaseSucceeded(Product product)
    {
        if (OnPurchaseSucceeded != null)
            OnPurchaseSucceeded(product);
    }

    public void Init()
    {
        // Does nothing once OnInitialized has stored the store controller.
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }
    //IAP
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Both references are static and are set only in OnInitialized.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Every product from Config.Instance.IapConfigs is registered under its GetIAPID value.
        // The result arrives later through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (var config in Config.Instance.IapConfigs)
        {
            builder.AddProduct(config.GetIAPID(), config.ProductType);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Only valid after OnInitialized; before that m_StoreController is null and this throws.
    /// </summary>
    public Product GetProduct(string productId)
    {
        return m_StoreController.products.WithID(productId);
    }

    //IAP
    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // WithID gives null for an ID that was not registered, which lands in the failure
            // branch.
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


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Fired only after both references are stored, so handlers can call GetProduct or
        // BuyProductID.
        fireShopInitialized();

        if (MonoSingleton<InitManager>.Instance.Debug)
        {
            foreach (Product item in controller.products.all)
            {
                Print.Log(item.metadata.localizedTitle + " " + item.metadata.localizedDescription + " " + item.metadata.localizedPriceString);
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        // If set-up fails, the shop is blocked visually instead of being retried.
        DeactivateShopLayer();
    }

    public void DeactivateShopLayer()
    {
        // Both the button and its first child stop taking raycasts, and the child turns red.
        // ShopButton must have a first child with an Image.
        ShopButton.GetComponent<Image>().raycastTarget = false;
        ShopButton.transform.GetChild(0).GetComponent<Image>().raycastTarget = false;
        ShopButton.transform.GetChild(0).GetComponent<Image>().color = Color.red;

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A product has been purchased by this user.
        Debug.Log("Purchase OK: " + args.purchasedProduct.definition.id);
        // Only whether a receipt exists is logged, not its contents.
        Debug.Log("Receipt: " + (args.purchasedProduct.receipt != null ? "received" : "none"));
        
        
        //tracks purchased event
        Spil.Instance.TrackIAPPurchasedEvent(args.purchasedProduct.definition.id, args.purchasedProduct.transactionID);
        //handle if iap is valid
        Spil.Instance.OnIAPValid += (string data) =>
        {
            Debug.Log("IAP VALID :)");
        };
        //or if iap is invalid
        Spil.Instance.OnIAPInvalid += (string message) =>
        {
            Debug.Log("IAP INVALID :(");
        };

        // Returning Complete tells Unity Purchasing the transaction is finished. Content must
        // therefore be granted by OnPurchaseSucceeded handlers during this call.
        firePurchaseSucceeded(args.purchasedProduct);
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Failures are only logged; OnPurchaseSucceeded is not raised.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

    }
}
