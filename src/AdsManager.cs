using UnityEngine;

/// <summary>
/// Shows the ad network's ads: interstitials until ads are removed, and rewarded videos for coins.
/// </summary>
public class AdsManager {
    public static readonly AdsManager Instance = new AdsManager();

    public void showAd(Enums.AdLocation location) {
        if (PlayerPrefs.GetInt(StaticStrings.PrefsAdsRemoved) == 0) {
            AdNetwork.ShowInterstitial(location.ToString());
        }
    }

    public void ShowVideoAd() {
        AdNetwork.ShowRewardedVideo(watched => {
            if (watched) GameManager.Instance.AddCoins(StaticStrings.StorePriceCoinsRewardForWatchVideo);
        });
    }
}
