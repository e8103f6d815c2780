/*
 * Once PurchaseManager finishes initializing, copies each configured shop item's price and
 * localized price string from the matching store product. It also sets PlayFabManager as the
 * purchase validator. Items with no matching store product keep their configured values.
 */
using Lanretor.Monetization;
using Lanretor.PlayFab;
using Lanretor.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopDataManager : MonoBehaviour {

    public ShopItemListData shopItemData;

    private List<ShopItem> shopItemList;

    // Use this for initialization
    void Start() {
        shopItemList = shopItemData.shopItemList;

        PurchaseManager.Instance.Init(InitProducts);
        PurchaseManager.Instance.Validator = PlayFabManager.Instance;
    }

    /// <summary>
    /// Products are matched to shop items by store code. The store's decimal price is converted to
    /// float before it is assigned.
    /// </summary>
    private void InitProducts(PurchaseManager purchaseManager) {
        List<UnityEngine.Purchasing.Product> products = PurchaseManager.Instance.Products.ToList();

        foreach (ShopItem shopItem in shopItemList) {
            UnityEngine.Purchasing.Product storeItem = products.Find(x => x.definition.id == shopItem.itemStoreCode);
            if (storeItem != null) {
                print("Initializing " + shopItem.itemStoreCode + " with cost of " + storeItem.metadata.localizedPriceString);
                
                shopItem.cost = (float)storeItem.metadata.localizedPrice;
                shopItem.localizedPriceString = storeItem.metadata.localizedPriceString;

                // A store price of exactly 0.01 is shown as "---" instead of the localized price.
                if (shopItem.cost == 0.01f) {
                    shopItem.localizedPriceString = "---";
                }
            }
        }
    }
}
