using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class InAppManager : MonoBehaviour, IStoreListener {

    Ui_Manager uimanager;
	// Use this for initialization
	void Awake () {
        // Awake runs before Start, so uimanager is set before initialization begins. This is
        // needed because ProcessPurchase can run straight after OnInitialized for pending or
        // replayed transactions. The lookup throws if no active object tagged "Ui_Manager"
        // carrying a Ui_Manager exists.
        uimanager = GameObject.FindGameObjectWithTag("Ui_Manager").GetComponent<Ui_Manager>();
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Every product must be added here before the single Initialize call. A product left out is
    /// not found by WithID, and BuyProductID then refuses it.
    /// </summary>
    void InitializePurchasing()
    {

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        builder.AddProduct(productID_noAds, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_NOADS, GooglePlay.Name },
            { SKU_APPLE_NOADS, AppleAppStore.Name }
        });

        builder.AddProduct(productID_unlockAll, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_UNLOCKALL, GooglePlay.Name },
            { SKU_APPLE_UNLOCKALL, AppleAppStore.Name }
        });

        builder.AddProduct(productID_unlockAllClassic, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_UNLOCKALL_CLASSIC, GooglePlay.Name },
            { SKU_APPLE_UNLOCKALL_CLASSIC, AppleAppStore.Name }
        });

        builder.AddProduct(productID_unlockAllModels, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_UNLOCKALL_MODELS, GooglePlay.Name },
            { SKU_APPLE_UNLOCKALL_MODELS, AppleAppStore.Name }
        });

        builder.AddProduct(productID_unlockAllHats, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_UNLOCKALL_HATS, GooglePlay.Name },
            { SKU_APPLE_UNLOCKALL_HATS, AppleAppStore.Name }
        });

        builder.AddProduct(productID_unlockAll_offer, ProductType.NonConsumable, new IDs() {
            { SKU_GOOGLE_UNLOCKALL_OFFER, GooglePlay.Name },
            { SKU_APPLE_UNLOCKALL_OFFER, AppleAppStore.Name }
        });

        builder.AddProduct(productID_gempack_1200, ProductType.Consumable, new IDs() {
            { SKU_GOOGLE_GEMPACK_1200, GooglePlay.Name },
            { SKU_APPLE_GEMPACK_1200, AppleAppStore.Name }
        });

        builder.AddProduct(productID_gempack_3000, ProductType.Consumable, new IDs() {
            { SKU_GOOGLE_GEMPACK_3000, GooglePlay.Name },
            { SKU_APPLE_GEMPACK_3000, AppleAppStore.Name }
        });

        builder.AddProduct(productID_gempack_8000, ProductType.Consumable, new IDs() {
            { SKU_GOOGLE_GEMPACK_8000, GooglePlay.Name },
            { SKU_APPLE_GEMPACK_8000, AppleAppStore.Name }
        });

        builder.AddProduct(productID_maxStats, ProductType.NonConsumable, new IDs()
        {
            { SKU_GOOGLE_MAXSTATS, GooglePlay.Name },
            { SKU_APPLE_MAXSTATS, AppleAppStore.Name }
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// This only starts the purchase. The grant arrives later in ProcessPurchase and a failure in
    /// OnPurchaseFailed. The catch covers only errors thrown while starting.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try
        {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    DebugIt(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    DebugIt("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                DebugIt("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            DebugIt("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP.
    void RestorePurchasesLogic()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            DebugIt("RestorePurchases FAIL. Not initialized.");
            // A restore requested before initialization finishes is dropped here and is not
            // retried.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            DebugIt("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                DebugIt("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            DebugIt("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }


    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        DebugIt("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Nothing retries after a failure. The references stay null, so every buy and restore logs
    /// "Not initialized". Start calls InitializePurchasing only once per instance.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        DebugIt("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Unity IAP calls this for new purchases, for pending ones replayed after initialization, and
    /// for each product restored on Apple. Returning Complete closes the transaction, so each grant
    /// must already be done and saved by the time this returns. Every general ID registered in
    /// InitializePurchasing needs a branch here. An ID with no branch grants nothing but is still
    /// completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        // Ordinal comparison is a case-sensitive exact match against the general ID, not the store
        // SKU.
        if (String.Equals(args.purchasedProduct.definition.id, productID_noAds, StringComparison.Ordinal))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockNoAds();
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_unlockAll, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockAllPlayers();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productID_unlockAllClassic, StringComparison.Ordinal))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockAllPlayers_Classic();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productID_unlockAllModels, StringComparison.Ordinal))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The models product unlocks through UnlockAllPlayersLegendary.
            UnlockAllPlayers_Models();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, productID_unlockAllHats, StringComparison.Ordinal))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockAllPlayers_Hats();
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_unlockAll_offer, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // The offer is a separate store product that grants the same content as
            // productID_unlockAll.
            UnlockAllPlayers();
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_gempack_1200, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockGems(1200);
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_gempack_3000, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockGems(3000);
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_gempack_8000, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockGems(8000);
        }
        else if ((String.Equals(args.purchasedProduct.definition.id, productID_maxStats, StringComparison.Ordinal)))
        {
            DebugIt(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            UnlockMaxStats();
        }

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// This logs storeSpecificId, so the message shows the store SKU rather than the general ID
    /// used in ProcessPurchase.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.
        DebugIt(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// These are static so the connection outlives this component. A new instance, for example
    /// after a scene reload, finds them set and Start skips a second Initialize. OnInitialized is
    /// the only place that sets them, and it sets both together.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Alpha, etc.)


    // General product identifiers for the consumable and non-consumable products.
    private static string productID_noAds = "noads";
    private static string productID_unlockAll = "unlockall";
    private static string productID_unlockAllClassic = "unlockallclassic";
    private static string productID_unlockAllModels = "unlockallmodels";
    private static string productID_unlockAllHats = "unlockallhats";
    private static string productID_unlockAll_offer = "unlockall_offer";
    private static string productID_gempack_1200 = "gempack_1200";
    private static string productID_gempack_3000 = "gempack_3000";
    private static string productID_gempack_8000 = "gempack_8000";
    /// <summary>
    /// General IDs only link AddProduct, BuyProductID and ProcessPurchase inside Unity IAP, and the
    /// stores see only the SKU strings below. Changing one changes all three uses, because they
    /// read the same field.
    /// </summary>
    private static string productID_maxStats = "productID_maxStats";


    // Google Play and Apple App Store-specific product identifiers.
#pragma warning disable 0162
    private static string SKU_GOOGLE_NOADS = "com.bellara.canons.noads";
    /// <summary>
    /// Each store ID must match the product set up on that store's dashboard. Google and Apple use
    /// the same strings here but stay separate fields so either can change alone.
    /// </summary>
    private static string SKU_APPLE_NOADS = "com.bellara.canons.noads";

    private static string SKU_GOOGLE_UNLOCKALL = "com.bellara.canons.unlockall";
    private static string SKU_APPLE_UNLOCKALL = "com.bellara.canons.unlockall";

    private static string SKU_GOOGLE_UNLOCKALL_CLASSIC = "com.bellara.canons.unlockallclassic";
    private static string SKU_APPLE_UNLOCKALL_CLASSIC = "com.bellara.canons.unlockallclassic";

    private static string SKU_GOOGLE_UNLOCKALL_MODELS = "com.bellara.canons.unlockallmodels";
    private static string SKU_APPLE_UNLOCKALL_MODELS = "com.bellara.canons.unlockallmodels";

    private static string SKU_GOOGLE_UNLOCKALL_HATS = "com.bellara.canons.unlockallhats";
    private static string SKU_APPLE_UNLOCKALL_HATS = "com.bellara.canons.unlockallhats";

    private static string SKU_GOOGLE_UNLOCKALL_OFFER = "com.bellara.canons.unlockall.offer";
    private static string SKU_APPLE_UNLOCKALL_OFFER = "com.bellara.canons.unlockall.offer";

    private static string SKU_GOOGLE_GEMPACK_1200 = "com.bellara.canons.gempack_1200";
    private static string SKU_APPLE_GEMPACK_1200 = "com.bellara.canons.gempack_1200";

    private static string SKU_GOOGLE_GEMPACK_3000 = "com.bellara.canons.gempack_3000";
    private static string SKU_APPLE_GEMPACK_3000 = "com.bellara.canons.gempack_3000";

    private static string SKU_GOOGLE_GEMPACK_8000 = "com.bellara.canons.gempack_8000";
    private static string SKU_APPLE_GEMPACK_8000 = "com.bellara.canons.gempack_8000";

    private static string SKU_GOOGLE_MAXSTATS = "com.bellara.canons.maxstats";
    private static string SKU_APPLE_MAXSTATS = "com.bellara.canons.maxstats";
#pragma warning restore 0162

    private bool showDebug = true;

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchases()
    {
        DebugIt("RestorePurchases");
        RestorePurchasesLogic();
    }

    /// <summary>
    /// The public Purchase methods only start a purchase and grant nothing themselves. Content is
    /// granted only when ProcessPurchase receives the matching product.
    /// </summary>
    public void PurchaseNoAds()
    {
        DebugIt("PurchaseNoAds");
        BuyProductID(productID_noAds);
    }

    void UnlockNoAds()
    {
        DebugIt("UnlockNoAds");

        uimanager.UnlockNoAds();
    }

    public void PurchaseAllPlayers()
    {
        DebugIt("PurchaseAllPlayers");
        BuyProductID(productID_unlockAll);
    }

    public void PurchaseAllPlayers_Offer()
    {
        DebugIt("PurchaseAllPlayers_Offer");
        BuyProductID(productID_unlockAll_offer);
    }

    /// <summary>
    /// Restores and replayed transactions can call this again for a product already owned, so the
    /// Ui_Manager call must tolerate repeats.
    /// </summary>
    void UnlockAllPlayers()
    {
        DebugIt("UnlockAllPlayers");

        uimanager.UnlockAllPlayers(true);
    }

    public void PurchaseAllPlayers_Classic()
    {
        DebugIt("PurchaseAllPlayers_Classic");
        BuyProductID(productID_unlockAllClassic);
    }

    void UnlockAllPlayers_Classic()
    {
        DebugIt("UnlockAllPlayers_Classic");

        uimanager.UnlockAllPlayersClassic(true);
    }

    public void PurchaseAllPlayers_Models()
    {
        DebugIt("PurchaseAllPlayers_Models");
        BuyProductID(productID_unlockAllModels);
    }

    void UnlockAllPlayers_Models()
    {
        DebugIt("UnlockAllPlayers_Models");

        uimanager.UnlockAllPlayersLegendary(true);
    }

    public void PurchaseAllPlayers_Hats()
    {
        DebugIt("PurchaseAllPlayers_Hats");
        BuyProductID(productID_unlockAllHats);
    }

    void UnlockAllPlayers_Hats()
    {
        DebugIt("UnlockAllPlayers_Hats");

        uimanager.UnlockAllPlayersHats(true);
    }

    public void PurchaseGemPack_1200()
    {
        DebugIt("PurchaseGemPack_1200");
        BuyProductID(productID_gempack_1200);
    }

    public void PurchaseGemPack_3000()
    {
        DebugIt("PurchaseGemPack_3000");
        BuyProductID(productID_gempack_3000);
    }

    public void PurchaseGemPack_8000()
    {
        DebugIt("PurchaseGemPack_8000");
        BuyProductID(productID_gempack_8000);
    }

    void UnlockGems(int amount)
    {
        DebugIt("UnlockGems " + amount);

        // Gem packs are consumables, so an Apple restore does not replay them. This is the only
        // grant for each gem purchase.
        PlayerPrefs_Saves.SaveConsumables(amount);
        // This writes PlayerPrefs to disk now rather than at quit. The gems are then stored before
        // ProcessPurchase returns Complete and the store consumes the purchase.
        PlayerPrefs.Save();
    }

    public void PurchaseMaxStats()
    {
        DebugIt("PurchaseMaxStats");
        BuyProductID(productID_maxStats);
    }

    public void UnlockMaxStats()
    {
        DebugIt("UnlockMaxStats");

        uimanager.UnlockMaxStats();
    }

    private void DebugIt(string msg)
    {
        // Every log line, including failure reports, goes through here with the "UIAP " prefix.
        // Setting showDebug to false silences them all.
        if (showDebug)
            Debug.Log("UIAP " + msg);
    }
}
