/*
 * Runs the store panel: it labels the items, sells in-game items for coins, and passes real-money
 * purchases and video rewards to the controllers held by GameManager. Start fills in fixed titles
 * and coin prices, and hides the real-money rows when they are turned off. OnEnable refreshes the
 * store prices and the coin balance each time the panel is shown. Each coin purchase checks the
 * balance, applies its effect to the player, shows a toast, deducts the price and calls
 * updateCoinsTexts, which saves the balance and updates the coin labels registered on GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreGUIController : MonoBehaviour
{
    public GameObject background;
    public GameObject toastPrefab;

    [Header("Objects")]
    [Space(10)]
    public GameObject Coins;
    public GameObject Strawberry;
    public GameObject Lollipop;
    public GameObject Shield;
    public GameObject ShowHiddenBlocks;

    public GameObject RemoveAds;
    public GameObject WatchVideoCoins;
    public GameObject IAP1;
    public GameObject IAP2;
    public GameObject IAP3;
    // Use this for initialization
    void Start()
    {
        // updateCoinsTexts writes the new balance through this reference.
        GameManager.Instance.storeCoinsObject = Coins;
        background.GetComponent<Image>().sprite = GameManager.Instance.menusBackSprite;
        // Each row's text children are looked up by the names Title and Price, so every row object
        // must have both.
        Strawberry.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceStrawberryText;
        Lollipop.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceLollipopText;
        Shield.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceShieldText;
        ShowHiddenBlocks.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceShowHiddenText;
        RemoveAds.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceRemoveAdsText;
        WatchVideoCoins.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StorePriceCoinsRewardForWatchVideo + " " + StaticStrings.StoreCoinsText;
        IAP1.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StoreIAP1Coins + " " + StaticStrings.StoreCoinsText;
        IAP2.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StoreIAP2Coins + " " + StaticStrings.StoreCoinsText;
        IAP3.transform.Find("Title").GetComponent<Text>().text = StaticStrings.StoreIAP3Coins + " " + StaticStrings.StoreCoinsText;
        
        // Prices put the lower-case coins word after the amount, e.g. "50 coins" if StoreCoinsText
        // were "Coins".
        Strawberry.transform.Find("Price").GetComponent<Text>().text = StaticStrings.StorePriceStrawberry + " " + StaticStrings.StoreCoinsText.ToLower();
        Lollipop.transform.Find("Price").GetComponent<Text>().text = StaticStrings.StorePriceLollipop + " " + StaticStrings.StoreCoinsText.ToLower();
        Shield.transform.Find("Price").GetComponent<Text>().text = StaticStrings.StorePriceShield + " " + StaticStrings.StoreCoinsText.ToLower();
        ShowHiddenBlocks.transform.Find("Price").GetComponent<Text>().text = StaticStrings.StorePriceShowHidden + " " + StaticStrings.StoreCoinsText.ToLower();
        // The video row shows its price text as is, with no coins word.
        WatchVideoCoins.transform.Find("Price").GetComponent<Text>().text = StaticStrings.StorePriceWatchVideo;

        // With IAP rows turned off, OnEnable also skips their prices, so the hidden rows keep
        // their existing text.
        if (!StaticStrings.ShowIAPItemsInStore)
        {
            RemoveAds.SetActive(false);
            IAP1.SetActive(false);
            IAP2.SetActive(false);
            IAP3.SetActive(false);
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start on the first activation, so this sets the Coins label
    /// directly rather than through storeCoinsObject.
    /// </summary>
    void OnEnable()
    {
        // Store prices are requested only when IAPControl exists; otherwise these rows keep their
        // existing Price text.
        if(StaticStrings.ShowIAPItemsInStore && GameManager.Instance.IAPControl != null)
        {
            RemoveAds.transform.Find("Price").GetComponent<Text>().text = GameManager.Instance.IAPControl.GetItemPrice(StaticStrings.SKU_IAP_REMOVE_ADS);
            IAP1.transform.Find("Price").GetComponent<Text>().text = GameManager.Instance.IAPControl.GetItemPrice(StaticStrings.SKU_IAP_1000_COINS);
            IAP2.transform.Find("Price").GetComponent<Text>().text = GameManager.Instance.IAPControl.GetItemPrice(StaticStrings.SKU_IAP_5000_COINS);
            IAP3.transform.Find("Price").GetComponent<Text>().text = GameManager.Instance.IAPControl.GetItemPrice(StaticStrings.SKU_IAP_10000_COINS);
        }
        // The store label puts a space between word and amount; updateCoinsTexts uses the same
        // format for this label.
        Coins.GetComponent<Text>().text = StaticStrings.coinsText + " " + GameManager.Instance.coins;
    }


    public void BuyStrawberry()
    {
        // A balance equal to the price is enough, e.g. 100 coins buy a 100-coin item and leave 0.
        if (GameManager.Instance.coins >= StaticStrings.StorePriceStrawberry)
        {
            // The effect is applied before the deduction, so an exception from it leaves the
            // balance unchanged.
            GameManager.Instance.playerController.IncreaseLifeTo(2);
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseCompleteText);
            GameManager.Instance.coins -= StaticStrings.StorePriceStrawberry;
            updateCoinsTexts();
        }
        else
        {
            // A failed purchase only shows a toast; the balance is untouched.
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseFailedText);
        }
    }

    public void BuyLollipop()
    {
        if (GameManager.Instance.coins >= StaticStrings.StorePriceLollipop)
        {
            GameManager.Instance.playerController.IncreaseLifeTo(3);
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseCompleteText);
            GameManager.Instance.coins -= StaticStrings.StorePriceLollipop;
            updateCoinsTexts();
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseFailedText);
        }
    }

    public void BuyShield()
    {
        if (GameManager.Instance.coins >= StaticStrings.StorePriceShield)
        {
            GameManager.Instance.playerController.StartProtectedByStar(0);
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseCompleteText);
            GameManager.Instance.coins -= StaticStrings.StorePriceShield;
            updateCoinsTexts();
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseFailedText);
        }
    }

    public void BuyHiddenBlocks()
    {
        if (GameManager.Instance.coins >= StaticStrings.StorePriceShowHidden)
        {
            // Reveals every object tagged Bonus_Block_Hidden; the price is charged even when none
            // are found.
            GameObject[] hiddenBlocks = GameObject.FindGameObjectsWithTag("Bonus_Block_Hidden");
            for (int i = 0; i < hiddenBlocks.Length; i++)
            {
                // Each tagged object needs all three named children, or Find returns null and the
                // purchase stops before any coins are charged.
                hiddenBlocks[i].transform.Find("Edges").gameObject.SetActive(true);
                hiddenBlocks[i].transform.Find("NearDetectors").gameObject.SetActive(true);
                hiddenBlocks[i].transform.Find("Bonus_Block_Object").GetComponent<SpriteRenderer>().enabled = true;
            }

            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseCompleteText);
            GameManager.Instance.coins -= StaticStrings.StorePriceShowHidden;
            updateCoinsTexts();
        }
        else
        {
            GameObject clone = (GameObject)Instantiate(toastPrefab);
            clone.GetComponent<ToastController>().SetText(StaticStrings.purchaseFailedText);
        }
    }

    public void BuyRemoveAds()
    {
        // Real-money purchases go straight to IAPControl by SKU; this controller changes no coins
        // for them.
        GameManager.Instance.IAPControl.BuyItem(StaticStrings.SKU_IAP_REMOVE_ADS);
    }

    public void Buy1000Coins()
    {
        GameManager.Instance.IAPControl.BuyItem(StaticStrings.SKU_IAP_1000_COINS);
    }
    public void Buy5000Coins()
    {
        GameManager.Instance.IAPControl.BuyItem(StaticStrings.SKU_IAP_5000_COINS);
    }
    public void Buy10000Coins()
    {
        GameManager.Instance.IAPControl.BuyItem(StaticStrings.SKU_IAP_10000_COINS);
    }

    public void ShowVideoAd()
    {
        // Any reward from the video is left to adsController; no coins change here.
        GameManager.Instance.adsController.ShowVideoAd();
    }

    private void updateCoinsTexts()
    {
        // Saving first keeps the stored balance correct even if a label update throws.
        PlayerPrefs.SetInt(StaticStrings.PrefsCoins, GameManager.Instance.coins);
        // The store's own label goes first: gameCoinsObject exists only in a level, and without it
        // the exception just gets logged so the store still works.
        try {
            GameManager.Instance.storeCoinsObject.GetComponent<Text>().text = StaticStrings.coinsText + " " + GameManager.Instance.coins;
            GameManager.Instance.gameCoinsObject.GetComponent<Text>().text = StaticStrings.coinsText + "\n" + GameManager.Instance.coins;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

}
