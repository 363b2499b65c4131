/*
 * Store: sits on the services prefab and sells the coin packs and the removal of ads through Unity
 * IAP. Coins are added and ads removed only when the billing store reports a paid purchase
 * (ProcessPurchase); failures, an unready store and restores are reported with a toast.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Store : MonoBehaviour, IStoreListener
{
    [SerializeField] private string[] coinProducts = { "coins_100", "coins_500", "coins_1000", "coins_2500" };
    [SerializeField] private string removeAdsProduct = "remove_ads";

    public static Store store;

    private IStoreController controller;
    private IExtensionProvider extensions;

    void Awake()
    {
        store = this;
    }

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in coinProducts)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        builder.AddProduct(removeAdsProduct, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized
    {
        get { return controller != null && extensions != null; }
    }

    public void BuyThisProduct(int index)
    {
        if (index < 0 || index >= coinProducts.Length)
        {
            Debug.Log("There is no coin pack " + index);
            return;
        }
        BuyProduct(coinProducts[index]);
    }

    public void RemoveAds()
    {
        BuyProduct(removeAdsProduct);
    }

    public void RestorePurchases()
    {
        if (!IsInitialized)
        {
            Toast.Show("Store is not available. Please try again later.", 2);
            return;
        }
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
    }

    private void BuyProduct(string productId)
    {
        if (!IsInitialized)
        {
            Toast.Show("Store is not available. Please try again later.", 2);
            return;
        }
        Product product = controller.products.WithID(productId);
        if (product == null || !product.availableToPurchase)
        {
            Toast.Show("This product is not available.", 2);
            return;
        }
        controller.InitiatePurchase(product);
    }

    private void OnTransactionsRestored(bool restored)
    {
        Toast.Show(restored ? "Purchases restored." : "No purchases to restore.", 2);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store failed to initialize: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        int index = Array.IndexOf(coinProducts, id);
        if (index >= 0)
        {
            if (!HomeManager.homeManager)
            {
                Debug.Log("Coins for " + id + " wait for the home scene.");
                return PurchaseProcessingResult.Pending;
            }
            HomeManager.homeManager.AddCoins(index);
        }
        else if (id == removeAdsProduct)
        {
            MobileAds.instance.DisableAds();
        }
        else
        {
            Debug.Log("Unknown product purchased: " + id);
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Toast.Show("Purchase failed. Please try again.", 2);
    }
}
