using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store purchases of the currency packs (on the MainMenu object). Product i is the pack named by
/// the i-th name of Consts.CountCurrencyDollar; a completed purchase raises OnPurchaseConsumable.
/// </summary>
public class PurchaseMaster : MonoBehaviour, IStoreListener
{
    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;

    static readonly string[] productIds = Enum.GetNames(typeof(Consts.CountCurrencyDollar));

    IStoreController storeController;

    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in productIds)
            builder.AddProduct(id, ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    void OnDestroy()
    {
        // The handlers belong to this menu scene's objects
        OnPurchaseConsumable = null;
    }

    public void BuyConsumable(int i)
    {
        if (storeController == null)
        {
            Global.MyErrorLog("BuyConsumable: the store is not initialized");
            return;
        }
        storeController.InitiatePurchase(productIds[i]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Global.MyErrorLog("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (OnPurchaseConsumable != null)
            OnPurchaseConsumable(args);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Global.MyErrorLog("Purchase failed: " + product.definition.storeSpecificId + ", " + failureReason);
    }
}
