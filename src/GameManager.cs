using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain singleton, made on first use, so it outlives scene loads.
/// </summary>
public class GameManager {
    static GameManager instance;
    public static GameManager Instance {
        get {
            if (instance == null) instance = new GameManager();
            return instance;
        }
    }

    public bool firstStart = true;
    public bool canSlideWorlds = true;
    public int CurrentLevel;
    public int coins = PlayerPrefs.GetInt(StaticStrings.PrefsCoins);

    public GameObject loadingGUIMenu;
    public Sprite menusBackSprite;
    public GameObject storeCoinsObject;
    public GameObject gameCoinsObject;
    public PlayerController playerController;

    public IAPController IAPControl = new IAPController();
    public AdsManager adsController = AdsManager.Instance;

    /// <summary>
    /// Grants coins from a video or a coin pack: adds them, saves them and refreshes the labels.
    /// </summary>
    public void AddCoins(int amount) {
        coins += amount;
        PlayerPrefs.SetInt(StaticStrings.PrefsCoins, coins);
        if (gameCoinsObject != null) gameCoinsObject.GetComponent<Text>().text = StaticStrings.coinsText + "\n" + coins;
        if (storeCoinsObject != null) storeCoinsObject.GetComponent<Text>().text = StaticStrings.coinsText + " " + coins;
    }
}
