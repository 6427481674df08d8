// Stand-ins for the ad network and the app store's billing: no ads are fetched and nothing is
// charged; they answer as those services would.
using UnityEngine;

public static class AdNetwork {
    public static void ShowInterstitial(string location) { Debug.Log("Ad network: interstitial at " + location); }

    /// <summary>Shows a rewarded video and reports whether it was watched to the end.</summary>
    public static void ShowRewardedVideo(System.Action<bool> onFinished) {
        Debug.Log("Ad network: rewarded video watched to the end");
        onFinished(true);
    }
}

public static class AppStore {
    /// <summary>Purchases answer unpaid; only a test's own call sets this.</summary>
    public static bool paid;

    static readonly System.Collections.Generic.Dictionary<string, string> prices = new System.Collections.Generic.Dictionary<string, string> {
        { "remove_ads", "$1.99" }, { "coins_1000", "$0.99" }, { "coins_5000", "$2.99" }, { "coins_10000", "$4.99" }
    };

    public static string GetPrice(string sku) { return prices[sku]; }

    public static void Buy(string sku, System.Action<bool> onResult) {
        Debug.Log("App store: purchase of " + sku + (paid ? " paid" : " not paid"));
        onResult(paid);
    }
}
