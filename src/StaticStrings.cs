/// <summary>
/// The game's constants: pref keys, texts, store prices in coins and the store's SKUs.
/// </summary>
public class StaticStrings {
    // Pref keys; PrefsUnlockedLevels and PrefsStars are followed by the level number.
    public const string PrefsUnlockedLevels = "UnlockedLevel";
    public const string PrefsStars = "Stars";
    public const string PrefsMaxUnlockedLvl = "MaxUnlockedLevel";
    public const string PrefsPlayerSoundMuted = "SoundEnabled"; // 1 means muted; the key stays for saved prefs
    public const string PrefsCookiesDialogDisplayed = "CookiesDialogDisplayed";
    public const string PrefsCoins = "Coins";
    public const string PrefsAdsRemoved = "AdsRemoved";

    public const string loadingText = "Loading...";
    public const string coinsText = "Coins";
    public const string purchaseCompleteText = "Purchase complete";
    public const string purchaseFailedText = "Not enough coins";

    // Store: prices in coins, with their titles.
    public const string StoreCoinsText = "Coins";
    public const int StorePriceStrawberry = 100;
    public const string StorePriceStrawberryText = "Strawberry: 2 lives";
    public const int StorePriceLollipop = 200;
    public const string StorePriceLollipopText = "Lollipop: 3 lives";
    public const int StorePriceShield = 150;
    public const string StorePriceShieldText = "Shield";
    public const int StorePriceShowHidden = 300;
    public const string StorePriceShowHiddenText = "Show hidden blocks";
    public const string StorePriceRemoveAdsText = "Remove ads";
    public const string StorePriceWatchVideo = "Watch a video";
    public const int StorePriceCoinsRewardForWatchVideo = 50;
    public const int StoreIAP1Coins = 1000;
    public const int StoreIAP2Coins = 5000;
    public const int StoreIAP3Coins = 10000;

    public const string SKU_IAP_REMOVE_ADS = "remove_ads";
    public const string SKU_IAP_1000_COINS = "coins_1000";
    public const string SKU_IAP_5000_COINS = "coins_5000";
    public const string SKU_IAP_10000_COINS = "coins_10000";

    public const int LevelsCount = 45;
    public const int TargetFrameRate = 60;
    public const bool UnlockAllLevels = false;
    public const bool showCookiesDialog = true;
    public const bool ShowIAPItemsInStore = true;
}
