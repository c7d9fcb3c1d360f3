using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the bank's coin packs through the store. Product ids are productPrefix + the bank item
/// id; a paid purchase adds that pack's virtualCoin coins.
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    public static PurchaseManager Instance;
    private const string productPrefix = "it.norbero.tapgalaxy.";
    private IStoreController controller;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // In Start so that ItemsShopManager.Awake has built the bank items.
    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (Item item in ItemsShopManager.Instance.itemShop.items)
        {
            builder.AddProduct(productPrefix + item.id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        RetrievePrices();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("Store not available: " + error);
    }

    public void StartPurchase(string productId)
    {
        // Before the store is ready nothing can be bought.
        if (controller != null)
        {
            controller.InitiatePurchase(productId);
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        foreach (Item item in ItemsShopManager.Instance.itemShop.items)
        {
            if (productPrefix + item.id == e.purchasedProduct.definition.id)
            {
                CoinManagerScript.cm.AddSaveShowCoin(item.virtualCoin);
            }
        }
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        print("Purchase failed: " + product.definition.id + " " + reason);
    }

    /// <summary>
    /// Copies the store's localized prices into the bank items; items the store reports no price
    /// for keep theirs.
    /// </summary>
    public void RetrievePrices()
    {
        if (controller == null)
        {
            return;
        }
        foreach (Item item in ItemsShopManager.Instance.itemShop.items)
        {
            Product p = controller.products.WithID(productPrefix + item.id);
            if (p != null && !string.IsNullOrEmpty(p.metadata.localizedPriceString))
            {
                item.price = p.metadata.localizedPriceString;
            }
        }
    }
}
