/*
 * Looks up a SKU's price at the app store and buys it, granting only inside the store's callback.
 * An unpaid result is logged and grants nothing. A paid one either sets the ads-removed pref to 1
 * or adds the matching coin pack through GameManager.AddCoins, which also saves the total and
 * shows it.
 */
using UnityEngine;

/// <summary>
/// Prices and purchases at the app store; a paid purchase grants the ad removal or the coin pack.
/// </summary>
public class IAPController {
    public string GetItemPrice(string sku) {
        return AppStore.GetPrice(sku);
    }

    public void BuyItem(string sku) {
        AppStore.Buy(sku, paid => {
            if (!paid) {
                Debug.Log("Purchase of " + sku + " not paid: nothing granted");
                return;
            }
            // A paid SKU that matches no case grants nothing.
            switch (sku) {
                case StaticStrings.SKU_IAP_REMOVE_ADS:
                    PlayerPrefs.SetInt(StaticStrings.PrefsAdsRemoved, 1);
                    break;
                case StaticStrings.SKU_IAP_1000_COINS:
                    GameManager.Instance.AddCoins(StaticStrings.StoreIAP1Coins);
                    break;
                case StaticStrings.SKU_IAP_5000_COINS:
                    GameManager.Instance.AddCoins(StaticStrings.StoreIAP2Coins);
                    break;
                case StaticStrings.SKU_IAP_10000_COINS:
                    GameManager.Instance.AddCoins(StaticStrings.StoreIAP3Coins);
                    break;
            }
        });
    }
}
