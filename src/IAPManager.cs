/*
 * Connects the game's purchase buttons to Unity IAP. It registers a fixed catalog of consumable
 * products and forwards buy requests to the store controller. Results go back to the
 * purchaseManager object through SendMessage: "PurchaseProduct" with the product id on success,
 * and "FailedPurchase" on any failure. The store controller and extension provider are static and
 * are set only by the OnInitialized callback, so every buy is reported as failed until
 * initialization completes. SendProductId shows the progress panel, and every success or failure
 * path hides it again. Each successful purchase also records an analytics transaction priced from
 * the product id.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Shared by all instances and null until OnInitialized stores it; IsInitialized requires it
    /// together with storeController.
    /// </summary>
    private static IExtensionProvider extensionProvider;
    /// <summary>
    /// Receives the "FailedPurchase" and "PurchaseProduct" messages, so the object it holds needs
    /// methods with those names; with Unity's default options, a missing receiver logs an error.
    /// </summary>
    public GameObject purchaseManager;

    /// <summary>
    /// Each id string serves as both the catalog id and the store-specific id on both stores; the
    /// constants also serve as case labels in SendUnityAnalyticsMonetization.
    /// </summary>
    public const string productCoin1 = "spacewingman_coin_1000";
    public const string productCoin2 = "spacewingman_coin_3000";
    public const string productCoin3 = "spacewingman_coin_5000";
    public const string productCoin4 = "spacewingman_coin_10000";
    public const string productCoin5 = "spacewingman_coin_30000";
    public const string productCoin6 = "spacewingman_coin_50000";

    public const string productGem1 = "spacewingman_gem_1000";
    public const string productGem2 = "spacewingman_gem_3000";
    public const string productGem3 = "spacewingman_gem_5000";
    public const string productGem4 = "spacewingman_gem_10000";
    public const string productGem5 = "spacewingman_gem_30000";
    public const string productGem6 = "spacewingman_gem_50000";

    // spacewingman_noads
    public const string productEtc1 = "spacewingman_noads";
    /// <summary>
    /// Registered as Consumable like every other entry, so the store treats it as repurchasable.
    /// </summary>
    public const string productEtc2 = "spacewingman_rookie_package1";

    //============================================================
    // METHOD : UNITY
    //============================================================

    public static IAPManager instanceIAPManager;

    /// <summary>
    /// Shown from a buy request until a callback reports success or failure.
    /// </summary>
    public GameObject purchaseProgressPanel;

    // Use this for initialization
    void Awake()
    {
        // いつでもインスタンスにアクセスできるようにstatic変数に設定する
        if (instanceIAPManager == null) {
            // The first instance becomes the globally reachable one.
            instanceIAPManager = this;
        } else if (instanceIAPManager != this) {
            // A later duplicate destroys its own GameObject so only the first instance keeps
            // handling purchases.
            Destroy(gameObject);
        }
        // Keeps the manager and its store listener alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Runs before any button can call SendProductId; it returns early if the static controller
        // survives from an earlier instance.
        InitializePurchasing();
        // Hides the panel, which may have been left active in the scene.
        purchaseProgressPanel.SetActive(false); // Inactive
    }

    //============================================================
    // PUBLIC METHDO
    //============================================================

    // 購入ボタンが押された時の処理
    public void SendProductId(string id)
    {
        // Shown before the request; every outcome path in BuyProductID or the store callbacks
        // hides it again.
        purchaseProgressPanel.SetActive(true); // Active

        BuyProductID(id);
    }

    //============================================================
    // INTERFACE
    //============================================================

    // ビルトイン アプリ内課金パーツのインスタンス
    private static IStoreController storeController = null;

    /// <summary>
    /// Both values arrive together in OnInitialized, so either being null means setup has not
    /// completed.
    /// </summary>
    bool IsInitialized()
    {
        return (storeController != null) && (extensionProvider != null);
    }

    public void InitializePurchasing()
    {
        // Prevents a second registration when the statics are already populated.
        if (IsInitialized()) { return; }

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        // The IDs map assigns the same string to both the Apple and Google stores, so the
        // store-specific id equals the definition id.
        builder.AddProduct(productCoin1, ProductType.Consumable, new IDs { { productCoin1, AppleAppStore.Name }, { productCoin1, GooglePlay.Name }, });
        builder.AddProduct(productCoin2, ProductType.Consumable, new IDs { { productCoin2, AppleAppStore.Name }, { productCoin2, GooglePlay.Name }, });
        builder.AddProduct(productCoin3, ProductType.Consumable, new IDs { { productCoin3, AppleAppStore.Name }, { productCoin3, GooglePlay.Name }, });
        builder.AddProduct(productCoin4, ProductType.Consumable, new IDs { { productCoin4, AppleAppStore.Name }, { productCoin4, GooglePlay.Name }, });
        builder.AddProduct(productCoin5, ProductType.Consumable, new IDs { { productCoin5, AppleAppStore.Name }, { productCoin5, GooglePlay.Name }, });
        builder.AddProduct(productCoin6, ProductType.Consumable, new IDs { { productCoin6, AppleAppStore.Name }, { productCoin6, GooglePlay.Name }, });

        builder.AddProduct(productGem1, ProductType.Consumable, new IDs { { productGem1, AppleAppStore.Name }, { productGem1, GooglePlay.Name }, });
        builder.AddProduct(productGem2, ProductType.Consumable, new IDs { { productGem2, AppleAppStore.Name }, { productGem2, GooglePlay.Name }, });
        builder.AddProduct(productGem3, ProductType.Consumable, new IDs { { productGem3, AppleAppStore.Name }, { productGem3, GooglePlay.Name }, });
        builder.AddProduct(productGem4, ProductType.Consumable, new IDs { { productGem4, AppleAppStore.Name }, { productGem4, GooglePlay.Name }, });
        builder.AddProduct(productGem5, ProductType.Consumable, new IDs { { productGem5, AppleAppStore.Name }, { productGem5, GooglePlay.Name }, });
        builder.AddProduct(productGem6, ProductType.Consumable, new IDs { { productGem6, AppleAppStore.Name }, { productGem6, GooglePlay.Name }, });

        builder.AddProduct(productEtc1, ProductType.Consumable, new IDs { { productEtc1, AppleAppStore.Name }, { productEtc1, GooglePlay.Name }, });
        builder.AddProduct(productEtc2, ProductType.Consumable, new IDs { { productEtc2, AppleAppStore.Name }, { productEtc2, GooglePlay.Name }, });

        // Asynchronous: the outcome arrives later through OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProductID(string productId)
    {
        try {

            // Requests made before OnInitialized fail immediately rather than waiting.
            if (IsInitialized()) {
                // Returns null for an id not added in InitializePurchasing; that case takes the
                // failure branch below.
                Product product = storeController.products.WithID(productId);

                // A registered product can still be unavailable, for example when the store did
                // not return it.
                if (product != null && product.availableToPurchase) {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // The panel stays visible, and the result comes back later through
                    // ProcessPurchase or OnPurchaseFailed.
                    storeController.InitiatePurchase(product);
                } else {
                    // Each failure branch sends the same message and hides the panel, so the UI
                    // cannot tell these causes apart.
                    purchaseManager.SendMessage("FailedPurchase");
                    purchaseProgressPanel.SetActive(false); // Inactive
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } else {
                purchaseManager.SendMessage("FailedPurchase");
                purchaseProgressPanel.SetActive(false); // Inactive
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        } catch (Exception e) {
            // Any exception during lookup or purchase start is reported the same way as a failed
            // purchase.
            purchaseManager.SendMessage("FailedPurchase");
            purchaseProgressPanel.SetActive(false); // Inactive
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
    // Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchase()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized()) {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Without the extension provider, the Apple extension cannot be fetched.
            return;
        }

        // If we are running on an Apple device ...
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {

            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases.
            // Expect a confirmation response in the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The flag reports only whether the restore request finished; each restored
                // product is delivered through ProcessPurchase.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        } else {
            // On other platforms, nothing is restored.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    #region IStoreListener

    // 初期化の成功を通知
    public void OnInitialized(IStoreController sc, IExtensionProvider ep)
    {
        // Called by Unity IAP after UnityPurchasing.Initialize succeeds; from here on,
        // IsInitialized returns true.
        Debug.Log("OnInitialized : PASS");

        // 購入に関する機能が含まれたIStoreControllerインスタンスを保存しておき
        // 後からアプリで購入処理を呼び出す時に使えるようにしておく
        storeController = sc;

        // 端末特有の機能が含まれたIExtensionProviderインスタンスを保存しておき
        // 後からアプリで端末特有の機能を呼び出す時に使えるようにしておく
        extensionProvider = ep;
    }

    // 初期化の失敗を通知
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        // Initialization failure is reported as a failed purchase, and the panel is hidden even
        // when no purchase was pending.
        purchaseManager.SendMessage("FailedPurchase");
        purchaseProgressPanel.SetActive(false); // Inactive
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }

    // ゲーム側で商品情報と紐付ける"id"は"definition.id"と"definition.storeSpecficId"の区別が必要

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Hides the panel for both new and restored purchases.
        purchaseProgressPanel.SetActive(false);
        // Passes the catalog definition id, not the store-specific id, so the receiver matches it
        // against the constants above.
        purchaseManager.SendMessage("PurchaseProduct", args.purchasedProduct.definition.id);
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        // Runs after the reward message is sent, so the analytics call does not delay granting the
        // reward.
        SendUnityAnalyticsMonetization(args.purchasedProduct.definition.id);
        // Complete tells Unity IAP that handling is finished, so the transaction is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    // 購入失敗を通知
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        purchaseManager.SendMessage("FailedPurchase");
        purchaseProgressPanel.SetActive(false); // Inactive
        // Logs storeSpecificId, which equals the definition id because of how the IDs maps were
        // built.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }

    #endregion IStoreListener

    /// <summary>
    /// Converts a product id to a fixed price and records it with Unity Analytics.
    /// </summary>
    private void SendUnityAnalyticsMonetization(string id)
    {
        // Any id without a matching case below is sent with price 0.
        decimal price = 0;

        // Ids are matched against the constants, so adding a product needs a case here to report a
        // nonzero price.
        switch (id) {
            case productCoin1 :
                price = 1000;
                break;
            case productCoin2 :
                price = 3000;
                break;
            case productCoin3 :
                price = 5000;
                break;
            case productCoin4 :
                price = 10000;
                break;
            case productCoin5 :
                price = 30000;
                break;
            case productCoin6 :
                price = 50000;
                break;

            case productGem1 :
                price = 1000;
                break;
            case productGem2 :
                price = 3000;
                break;
            case productGem3 :
                price = 5000;
                break;
            case productGem4 :
                price = 10000;
                break;

            case productEtc1 :
                price = 3300;
                break;

            case productEtc2 :
                price = 11000;
                break;

            default:
                break;
        }
        // The currency is fixed as "KRW", and the receipt and signature are null. For example,
        // productCoin2 records an amount of 3000 under its id.
        Analytics.Transaction(id, price, "KRW", null, null);
    }
}
