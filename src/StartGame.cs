/*
 * Sets up the main menu scene and handles its buttons. Start resets the time scale and restores
 * the saved mute state. On the first start of the session it shows only the main menu; after that
 * it also shows the level select and an ad. It then registers the loading panel that
 * LevelButton.LoadLevel turns on, shows the cookies dialog until it has been shown once, and
 * builds the level pages. The other public methods toggle panels and the mute setting, and open
 * the store link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    [Header("GUI Prefabs")]
    [Space(10)]
    public GameObject LoadingGUI;
    public GameObject MenuGUI;
    public GameObject LevelSelectGUI;
    public GameObject ButtonsGUI;
    public GameObject DialogGUI;
    public GameObject CookiesGUI;
    public GameObject SelectCharacterGUI;
	

    [Header("Other Prefabs")]
    [Space(10)]
    public GameObject buttonPrefab;
    public GameObject levelSelectWorldView;
    public GameObject SoundButton;
    public Sprite[] soundSprites;

    // Use this for initialization


    void Start () {
        // Time scale is global and survives scene loads, so the menu sets it back to normal speed.
        Time.timeScale = 1;
        DialogGUI.SetActive(true);
        // A stored value above 0 means muted.
        if (PlayerPrefs.GetInt(StaticStrings.PrefsPlayerSoundMuted) > 0)
        {
            SoundButton.GetComponent<Image>().sprite = soundSprites[1];
            AudioListener.volume = 0;
        }
        Application.targetFrameRate = StaticStrings.TargetFrameRate;
        // firstStart lives on GameManager, so it stays false when the menu is reloaded after a
        // level.
        if (GameManager.Instance.firstStart)
        {
            GameManager.Instance.firstStart = false;
            MenuGUI.SetActive(true);
            LevelSelectGUI.SetActive(false);
        }
        else
        {
            MenuGUI.SetActive(true);
            LevelSelectGUI.SetActive(true);
            AdsManager.Instance.showAd(Enums.AdLocation.GameStart);
        }

        GameManager.Instance.loadingGUIMenu = LoadingGUI;

        CookiesGUI.SetActive(false);
        // The flag is written right after the dialog is shown, so the dialog appears at most once
        // unless the prefs are cleared.
        if (StaticStrings.showCookiesDialog && PlayerPrefs.GetInt(StaticStrings.PrefsCookiesDialogDisplayed) == 0)
        {
            CookiesGUI.SetActive(true);

            PlayerPrefs.SetInt(StaticStrings.PrefsCookiesDialogDisplayed, 1);
        }
		
		//select character gui utility
		SelectCharacterGUI.SetActive(false);

        InitWorldsGUI();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MuteSounds()
    {
        // Toggles the stored value between 0 and 1 and keeps the listener volume and button sprite
        // in step with it; soundSprites[1] is the muted look, as in Start.
        if (PlayerPrefs.GetInt(StaticStrings.PrefsPlayerSoundMuted) == 0)
        {
            AudioListener.volume = 0;
            SoundButton.GetComponent<Image>().sprite = soundSprites[1];
            PlayerPrefs.SetInt(StaticStrings.PrefsPlayerSoundMuted, 1);
        }
        else
        {
            AudioListener.volume = 1;
            SoundButton.GetComponent<Image>().sprite = soundSprites[0];
            PlayerPrefs.SetInt(StaticStrings.PrefsPlayerSoundMuted, 0);
        }
    }

    public void ShowLevelSelectGUI()
    {

        // Opening the level select also opens the character selection panel.
        SelectCharacterGUI.SetActive(true);
        LevelSelectGUI.SetActive(true);
        AdsManager.Instance.showAd(Enums.AdLocation.GameStart);
        
    }
    public void ShowMainMenuGUI()
    {

        LevelSelectGUI.SetActive(false);
    }

    public void RateButton()
    {
        // The market: scheme addresses the app's page through its bundle identifier.
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }

    void InitWorldsGUI()
    {
        Vector2 minOffset = ButtonsGUI.GetComponent<RectTransform>().offsetMin;
        Vector2 maxOffset = ButtonsGUI.GetComponent<RectTransform>().offsetMax;

        int maxUnlockedLVL = PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl);

        // Opens on the world holding the highest unlocked level, e.g. level 45 gives 44/20 = world
        // 2, so a shift of 1600 times the scale; level 40 is still world 1.
        int worldNum = (maxUnlockedLVL - 1) / 20;
        // Shifting both offsets moves ButtonsGUI left by whole pages without changing its width;
        // this is the same step LevelSelectWorldView slides by.
        ButtonsGUI.GetComponent<RectTransform>().offsetMin = new Vector2(minOffset.x - 800 * ButtonsGUI.transform.localScale.x * worldNum, minOffset.y);
        ButtonsGUI.GetComponent<RectTransform>().offsetMax = new Vector2(maxOffset.x - 800 * ButtonsGUI.transform.localScale.x * worldNum, maxOffset.y);

        // Creates one page per twenty levels, rounded up, e.g. 41 levels give 3 pages; each page
        // positions itself by its index inside the shifted ButtonsGUI.
        for (int i = 0; i < Mathf.Ceil(StaticStrings.LevelsCount / 20f); i++)
        {
            GameObject clone = (GameObject) Instantiate(levelSelectWorldView);
            clone.transform.SetParent(ButtonsGUI.transform, false);

            clone.GetComponent<LevelSelectWorldView>().Init(i);
        }
    }
	
	// for custom selecting character
	
	public void Select_Panel_Gone()
    {
		SelectCharacterGUI.SetActive(false);
    }
	
	// when back to main menu via select scene
	
	public void Back_to_main()
    {
		SelectCharacterGUI.SetActive(false);
		ShowMainMenuGUI();
    }
	
	// for show up CUSTOM
	
	public void Select_Panel_Come()
    {
		SelectCharacterGUI.SetActive(true);
    }
	
	public void GameplayScene()
    {
		Application.LoadLevel("MenuScene");
    }	
}
