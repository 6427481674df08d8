/*
 * Drives the example host's scenes and clicks through xUnit and checks what each menu and store
 * action leaves on screen, in PlayerPrefs and in the GameManager singleton. Logged swaps
 * Console.Out so that Debug.Log output, which goes to the console, can be searched for ad,
 * purchase and URL messages. Open wipes the prefs file and seeds chosen keys before building a
 * scene. Load rebuilds a scene but keeps prefs and singleton state, which lets a test check what
 * survives a restart. Engine, Time, PlayerPrefs, AppStore.paid and the singleton are all static,
 * so the tests cannot run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the menu and the store, through the start's own scenes and clicks, with the
/// rules that each job rests on.
/// </summary>
public class JobTests {
    /// <summary>
    /// Console.Out is restored in finally, so a throwing action cannot leave later tests writing
    /// into this StringWriter.
    /// </summary>
    static string Logged(Action action) {
        var output = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); } finally { Console.SetOut(output); }
        return log.ToString();
    }

    static string Load(string scene) {
        // Run(1) lets Start, Update and invokes due within about a second run before the test
        // looks.
        return Logged(() => { Scenes.Register(); Engine.Load(scene); Engine.Run(1); });
    }

    static string Open(string scene, params (string key, int value)[] prefs) {
        // DeleteAll rewrites the prefs file empty, so each Open starts with no saved coins, stars
        // or unlocked levels.
        PlayerPrefs.DeleteAll();
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        // The singleton outlives scene loads, so this field is put back to its initial true by
        // hand.
        GameManager.Instance.canSlideWorlds = true;
        return Load(scene);
    }

    static string Click(string line) { return Logged(() => Program.Click(line)); }
    /// <summary>
    /// Program.Find also returns inactive objects, active ones first, and null when the name is
    /// absent, in which case Active throws.
    /// </summary>
    static GameObject Find(string name) { return Program.Find(name); }
    static GameObject Child(string parent, string name) { return Find(parent).transform.Find(name).gameObject; }
    static bool Active(string name) { return Find(name).activeInHierarchy; }
    static string Text(GameObject g) { return g.GetComponent<Text>().text; }
    static string Sprite(GameObject g) { return g.GetComponent<Image>().sprite.name; }
    static float Offset() { return Find("ButtonsGUI").GetComponent<RectTransform>().offsetMin.x; }
    /// <summary>
    /// Only copies count: the WorldView prefab itself is out of the roots, so All never reaches it.
    /// </summary>
    static GameObject[] Pages() { return Engine.All().Where(g => g.name == "WorldView(Clone)").ToArray(); }
    /// <summary>
    /// Buttons come in traversal order, page after page, so index 19 is the last button of the
    /// first page.
    /// </summary>
    static GameObject[] Buttons() { return Engine.All().Where(g => g.GetComponent<LevelButton>() != null).ToArray(); }

    [Fact]
    public void MenuStart_FirstShowsMenuAlone_LaterOpensLevelSelectWithAd_CookiesOnce() {
        GameManager.Instance.firstStart = true;
        string log = Open("MenuScene", (StaticStrings.PrefsMaxUnlockedLvl, 45));
        Assert.Equal(StaticStrings.TargetFrameRate, Application.targetFrameRate);
        Assert.True(Active("MenuGUI") && Active("CookiesGUI"));
        Assert.False(Active("LevelSelectGUI"));
        Assert.DoesNotContain("interstitial", log);
        Assert.Equal(3, Pages().Length);
        Assert.Equal(-1600, Offset());

        log = Load("MenuScene");
        Assert.True(Active("LevelSelectGUI"));
        Assert.Contains("interstitial", log);
        Assert.False(Active("CookiesGUI"));
    }

    [Theory]
    [InlineData(20, 0)]
    [InlineData(21, -800)]
    public void MenuStart_OpensOnWorldOfHighestUnlockedLevel(int level, float offset) {
        Open("MenuScene", (StaticStrings.PrefsMaxUnlockedLvl, level));
        Assert.Equal(offset, Offset());
    }

    [Fact]
    public void MuteSounds_TogglesAndIsKeptAcrossRestart() {
        Open("MenuScene");
        Click("MenuController MuteSounds");
        Assert.Equal("SoundOff", Sprite(Find("SoundButton")));
        Assert.Equal(0, AudioListener.volume);
        Load("MenuScene");
        Assert.Equal("SoundOff", Sprite(Find("SoundButton")));
        Click("MenuController MuteSounds");
        Assert.Equal("SoundOn", Sprite(Find("SoundButton")));
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void MenuNavigation_ShowsAndHidesPanels() {
        GameManager.Instance.firstStart = true;
        Open("MenuScene");
        Assert.Contains("interstitial", Click("MenuController ShowLevelSelectGUI"));
        Assert.True(Active("LevelSelectGUI") && Active("SelectCharacterGUI"));
        Click("MenuController Select_Panel_Gone");
        Assert.False(Active("SelectCharacterGUI"));
        Click("MenuController Select_Panel_Come");
        Assert.True(Active("SelectCharacterGUI"));
        Click("MenuController Back_to_main");
        Assert.False(Active("SelectCharacterGUI") || Active("LevelSelectGUI"));
        Click("MenuController ShowLevelSelectGUI");
        Click("MenuController ShowMainMenuGUI");
        Assert.False(Active("LevelSelectGUI"));
    }

    [Fact]
    public void RateButton_OpensStorePageOfBundle() {
        Open("MenuScene");
        // The tests never run Program.Main, so the bundle identifier that the URL is built from is
        // set here.
        Application.bundleIdentifier = "com.example.platformer";
        Assert.Contains("OpenURL market://details?id=com.example.platformer", Click("MenuController RateButton"));
    }

    [Fact]
    public void GameplayScene_ReloadsMenuWithLevelSelect() {
        GameManager.Instance.firstStart = true;
        Open("MenuScene");
        var before = Find("MenuController");
        Click("MenuController GameplayScene");
        Assert.NotSame(before, Find("MenuController"));
        Assert.True(Active("LevelSelectGUI"));
    }

    [Fact]
    public void WorldPages_HoldTwentyButtons_LastPartFilled_PrevAndNextHiddenAtEnds() {
        Open("MenuScene");
        var pages = Pages();
        int[] counts = pages.Select(p => p.transform.children.Count(c => c.GetComponent<LevelButton>() != null)).ToArray();
        // 45 levels at twenty a page give 20, 20 and 5 buttons.
        Assert.Equal(new[] { 20, 20, 5 }, counts);
        Assert.Equal(new[] { "World1", "World2", "World3" }, pages.Select(p => Sprite(p.transform.Find("Background").gameObject)));
        Assert.Equal(new[] { false, true, true }, pages.Select(p => p.transform.Find("Prev").gameObject.activeSelf));
        Assert.Equal(new[] { true, true, false }, pages.Select(p => p.transform.Find("Next").gameObject.activeSelf));
        var last = Buttons()[19].transform.localPosition;
        Assert.Equal((170f, -127.5f), (last.x, last.y));
    }

    [Fact]
    public void LevelButtons_ShowLockedNumberCastleAndStars() {
        // Keys are the prefix plus the level number, here UnlockedLevel10 and Stars1. Level 2 has
        // no unlock key and is expected to be locked.
        Open("MenuScene", (StaticStrings.PrefsUnlockedLevels + 10, 1), (StaticStrings.PrefsStars + 1, 2));
        var buttons = Buttons();
        Assert.Equal("1", Text(buttons[0].transform.Find("Number").gameObject));
        Assert.Equal("Stars2", Sprite(buttons[0].transform.Find("Stars").gameObject));
        Assert.Equal("Locked", Sprite(buttons[1]));
        Assert.False(buttons[1].transform.Find("Number").gameObject.activeSelf);
        Assert.True(buttons[9].transform.Find("Castle").gameObject.activeSelf);
        Assert.False(buttons[9].transform.Find("Number").gameObject.activeSelf);
    }

    [Fact]
    public void LoadLevel_StopsMusicShowsLoadingAndLoadsGameScene_LockedDoesNothing() {
        Open("MenuScene");
        var music = Find("MenuController").GetComponent<AudioSource>();
        // Level 2 is locked, so even after a second the music must still play and no Player may
        // exist.
        Buttons()[1].SendMessage("LoadLevel");
        Engine.Run(1);
        Assert.True(music.isPlaying);
        Assert.Null(Find("Player"));

        // SendMessage runs at once, so the music, loading panel and CurrentLevel are checked
        // before any frame. GameScene only appears after frames run, since LoadScene waits for the
        // end of a frame.
        Buttons()[0].SendMessage("LoadLevel");
        Assert.False(music.isPlaying);
        Assert.True(Active("LoadingGUI"));
        Assert.Equal(1, GameManager.Instance.CurrentLevel);
        Engine.Run(1);
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void SlideWorlds_MovesOnePage_SecondSlideWaits() {
        Open("MenuScene");
        Pages()[0].SendMessage("NextWorld");
        // A second NextWorld straight after the first must add no further movement, so the offset
        // ends at -800, not -1600.
        Pages()[0].SendMessage("NextWorld");
        Engine.Run(1);
        Assert.Equal(-800, Offset());
        Pages()[1].SendMessage("PrevWorld");
        Engine.Run(1);
        Assert.Equal(0, Offset());
    }

    [Fact]
    public void LoadingScreen_ShowsWorldBackgroundAndKeepsItForStore() {
        Open("MenuScene");
        // Level 21 lies on the second page, so World2 is expected both on the loading background
        // and as the sprite kept for the store.
        GameManager.Instance.CurrentLevel = 21;
        Find("LoadingGUI").SetActive(true);
        Engine.Frame();
        Assert.Equal("World2", Sprite(Child("LoadingGUI", "Background")));
        Assert.Equal(StaticStrings.loadingText, Text(Child("LoadingGUI", "LoadingText")));
        Assert.Equal("World2", GameManager.Instance.menusBackSprite.name);
    }

    [Fact]
    public void MenuEffects_HiddenThenShownAndAnimated() {
        // There is no Open here, so prefs left by earlier tests stay. After one frame the effects
        // must still be hidden, and after a second they must be shown with a speed between 0.1 and
        // 0.3.
        Scenes.Register();
        Engine.Load("MenuScene");
        Engine.Frame();
        Assert.False(Find("MenuEffect1").GetComponent<Image>().enabled);
        Engine.Run(1);
        var animator = Find("MenuEffect1").GetComponent<Animator>();
        Assert.True(Find("MenuEffect1").GetComponent<Image>().enabled);
        Assert.Equal("Menu_Effect", animator.state);
        Assert.InRange(animator.speed, 0.1f, 0.3f);
    }

    [Fact]
    public void Customization_ByNameOrStepping_WrapsBothWays() {
        Open("MenuScene");
        Click("MenuController Select_Panel_Come");
        // Mario, the second of the four named characters, stores 2 under charac, and clicking
        // CharacterSteps alone must keep it.
        Click("Mario CharacterSelection");
        Assert.Equal(2, PlayerPrefs.GetInt("charac"));
        Click("CharacterSteps CharacterSelection");
        Assert.Equal(2, PlayerPrefs.GetInt("charac"));

        var steps = Find("CharacterSteps");
        // At most four steps forward reach 4 from any start. One more must wrap to 1, and stepping
        // backward from 1 must wrap to 4.
        for (int i = 0; i < 4 && PlayerPrefs.GetInt("charac") != 4; i++) steps.SendMessage("forward");
        steps.SendMessage("forward");
        Assert.Equal(1, PlayerPrefs.GetInt("charac"));
        Assert.True(Active("Char1"));
        steps.SendMessage("backward");
        Assert.Equal(4, PlayerPrefs.GetInt("charac"));
        steps.SendMessage("backward");
        Assert.Equal(3, PlayerPrefs.GetInt("charac"));
        Assert.True(Active("Char3") && !Active("Char4"));
    }

    static void OpenStore(int coins) {
        // GameManager reads the coins pref only when the singleton is made, so the field is set
        // directly as well as the pref.
        GameManager.Instance.coins = coins;
        Open("GameScene", (StaticStrings.PrefsCoins, coins));
        Click("Store SetActive true");
    }

    static void AssertCoins(int coins) {
        Assert.Equal(coins, GameManager.Instance.coins);
        Assert.Equal(coins, PlayerPrefs.GetInt(StaticStrings.PrefsCoins));
        // The game label separates word and number with a newline and the store label with a
        // space, as GameManager.AddCoins writes them.
        Assert.Equal(StaticStrings.coinsText + "\n" + coins, Text(Find("CoinsLabel")));
        Assert.Equal(StaticStrings.coinsText + " " + coins, Text(Child("Store", "Coins")));
    }

    [Fact]
    public void StoreScreen_ShowsTitlesPricesCoinsAndBackground() {
        GameManager.Instance.menusBackSprite = new Sprite("World2");
        OpenStore(500);
        Assert.Equal(StaticStrings.StorePriceStrawberryText, Text(Child("Strawberry", "Title")));
        Assert.Equal(StaticStrings.StorePriceStrawberry + " coins", Text(Child("Strawberry", "Price")));
        Assert.Equal(StaticStrings.StoreIAP2Coins + " " + StaticStrings.StoreCoinsText, Text(Child("IAP2", "Title")));
        Assert.Equal(AppStore.GetPrice(StaticStrings.SKU_IAP_5000_COINS), Text(Child("IAP2", "Price")));
        Assert.Equal(StaticStrings.coinsText + " 500", Text(Child("Store", "Coins")));
        Assert.Equal("World2", Sprite(Child("Store", "Background")));
    }

    [Fact]
    public void BuyWithCoins_AppliesEffectsSpendsCoins_TooFewOnlyFails() {
        // 800 - 100 - 200 - 150 - 300 leaves 50, too few for a second strawberry at 100.
        OpenStore(800);
        Click("Store BuyStrawberry");
        Assert.Equal(2, GameManager.Instance.playerController.life);
        Click("Store BuyLollipop");
        Click("Store BuyShield");
        Assert.Equal(3, GameManager.Instance.playerController.life);
        Assert.True(GameManager.Instance.playerController.protectedByStar);
        Assert.Equal(StaticStrings.purchaseCompleteText, Text(Find("Toast(Clone)")));
        Click("Store BuyHiddenBlocks");
        Assert.True(Active("Edges") && Active("NearDetectors"));
        Assert.True(Find("Bonus_Block_Object").GetComponent<SpriteRenderer>().enabled);
        AssertCoins(50);

        Click("Store BuyStrawberry");
        Assert.Equal(StaticStrings.purchaseFailedText, Text(Find("Toast(Clone)")));
        AssertCoins(50);
        // The toast destroys itself 1.5 s after its text is set, and the click's second plus this
        // one pass that delay.
        Engine.Run(1);
        Assert.Null(Find("Toast(Clone)"));
    }

    [Fact]
    public void BuyWithMoney_UnpaidGrantsNothing_PaidGrantsCoinsAndRemovesAds() {
        OpenStore(0);
        Assert.Contains("nothing granted", Click("Store Buy1000Coins"));
        Click("Store BuyRemoveAds");
        AssertCoins(0);
        Assert.Equal(0, PlayerPrefs.GetInt(StaticStrings.PrefsAdsRemoved));
        // paid is static and read by every later purchase, so finally resets it even when an
        // assertion fails.
        try {
            AppStore.paid = true;
            Click("Store Buy5000Coins");
            AssertCoins(StaticStrings.StoreIAP2Coins);
            Click("Store BuyRemoveAds");
        } finally {
            AppStore.paid = false;
        }
        GameManager.Instance.firstStart = false;
        Assert.DoesNotContain("interstitial", Load("MenuScene"));
    }

    [Fact]
    public void ShowVideoAd_GrantsRewardCoins() {
        OpenStore(10);
        Click("Store ShowVideoAd");
        // 10 starting coins plus the 50 reward give 60.
        AssertCoins(10 + StaticStrings.StorePriceCoinsRewardForWatchVideo);
    }
}
