/*
 * Credits 100 currency for every consumable purchase PurchaseMaster reports, whatever the product,
 * then refreshes the main menu display and logs the product details.
 */
using UnityEngine;

using UnityEngine.Purchasing;

public class BuyCurrence : MonoBehaviour {

    void Start()
    {
        // Subscribed once in Start, so purchases only count while this object exists.
        PurchaseMaster.OnPurchaseConsumable += PurchaseMaster_OnPurchaseConsumable;
    }

    private void PurchaseMaster_OnPurchaseConsumable(PurchaseEventArgs args)
    {
        Global.money += 100;
        MainMenu.instance.SetCurrency();
        Global.MyLog("Купили товар: id = " + args.purchasedProduct.definition.id + " storeSpecificId = " + args.purchasedProduct.definition.storeSpecificId + " type = " + args.purchasedProduct.definition.type + " payout = " + args.purchasedProduct.definition.payout);
    }
}
