// The two scenes, built as their scene files would be; sprites are blank placeholders named for
// what they show.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder is stored under its scene name, and Engine.Load calls builders[name] after clearing
/// the scene, so Register must run first or that lookup throws KeyNotFoundException. Registering
/// again only overwrites the same two entries.
/// </summary>
public static class Scenes {
    public static void Register() {
        SceneManager.builders["MenuScene"] = Menu;
        SceneManager.builders["GameScene"] = Game;
    }

    /// <summary>
    /// The GameObject constructor adds each new object to Engine.roots. SetParent with a parent
    /// moves it out of the roots into that parent's children, while a null parent leaves it a root.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null) {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    static GameObject Img(string name, GameObject parent, string sprite) {
        var g = Obj(name, parent);
        // Each call makes its own Sprite, so two images with the same sprite name still hold
        // different Sprite objects.
        g.AddComponent<Image>().sprite = new Sprite(sprite);
        return g;
    }

    static GameObject Label(string name, GameObject parent = null, string text = null) {
        var g = Obj(name, parent);
        g.AddComponent<Text>().text = text;
        return g;
    }

    static Sprite[] Sprites(string prefix, int count) {
        // Names run from prefix+1 to prefix+count: Sprites("World", 3) gives World1, World2 and
        // World3, and a count of 0 gives an empty array.
        return Enumerable.Range(1, count).Select(i => new Sprite(prefix + i)).ToArray();
    }

    /// <summary>A prefab is an asset: out of the scene, never started or found.</summary>
    static GameObject Prefab(GameObject g) {
        // The object must already exist, since its constructor put it in the roots. Children added
        // before or after stay under it, and Instantiate puts each copy back into the roots.
        Engine.roots.Remove(g);
        return g;
    }

    /// <summary>
    /// Every field is wired here before any frame runs, so each script's fields are already set
    /// when Frame first calls its Start.
    /// </summary>
    static void Menu() {
        var controller = Obj("MenuController");
        controller.AddComponent<AudioSource>().Play();
        var start = controller.AddComponent<StartGame>();

        start.LoadingGUI = Obj("LoadingGUI");
        var loading = start.LoadingGUI.AddComponent<LoadingCanvas>();
        loading.background = Img("Background", start.LoadingGUI, "Blank");
        loading.text = Label("LoadingText", start.LoadingGUI);
        loading.backgrounds = Sprites("World", 3);
        // Deactivated last, after its children exist, so its scripts are not started until the
        // panel is activated.
        start.LoadingGUI.SetActive(false);

        start.MenuGUI = Obj("MenuGUI");
        start.SoundButton = Img("SoundButton", start.MenuGUI, "SoundOn");
        start.soundSprites = new[] { start.SoundButton.GetComponent<Image>().sprite, new Sprite("SoundOff") };
        for (int i = 1; i <= 3; i++) {
            var effect = Img("MenuEffect" + i, start.MenuGUI, "Sparkle");
            effect.AddComponent<Animator>();
            effect.AddComponent<MenuEffect>();
        }
        start.LevelSelectGUI = Obj("LevelSelectGUI");
        start.ButtonsGUI = Obj("ButtonsGUI", start.LevelSelectGUI);
        start.DialogGUI = Label("DialogGUI", null, "Choose a level");
        start.CookiesGUI = Label("CookiesGUI", null, "This game uses cookies");
        start.SelectCharacterGUI = Obj("SelectCharacterGUI");
        foreach (var name in new[] { "Fabio", "Mario", "Luigi", "Princess" }) {
            Obj(name, start.SelectCharacterGUI).AddComponent<Customization>().Chars = new GameObject[0];
        }
        var steps = Obj("CharacterSteps", start.SelectCharacterGUI);
        // Img gets steps as parent, so Char1 to Char4 are children of CharacterSteps and also fill
        // its Chars array in that order.
        steps.AddComponent<Customization>().Chars = Enumerable.Range(1, 4).Select(i => Img("Char" + i, steps, "Character" + i)).ToArray();

        var button = Prefab(Img("LevelButton", null, "LevelButton"));
        var levelButton = button.AddComponent<LevelButton>();
        levelButton.textObject = Label("Number", button);
        levelButton.castleImage = Img("Castle", button, "Castle");
        // The prefab's castle starts inactive, and each copy made from it keeps that activeSelf.
        levelButton.castleImage.SetActive(false);
        levelButton.stars = Img("Stars", button, "NoStars");
        levelButton.lockedSprite = new Sprite("Locked");
        levelButton.starsSprites = Sprites("Stars", 3);
        start.buttonPrefab = button;

        // Instantiate remaps references that lie inside the copied tree. A copy's
        // BackgroundObject, prevButton and nextButton therefore point at its own children, while
        // buttonPrefab and the sprites in backgroundSprites stay shared.
        start.levelSelectWorldView = Prefab(Obj("WorldView"));
        var view = start.levelSelectWorldView.AddComponent<LevelSelectWorldView>();
        view.buttonPrefab = button;
        view.backgroundSprites = loading.backgrounds;
        view.BackgroundObject = Img("Background", start.levelSelectWorldView, "Blank");
        view.prevButton = Img("Prev", start.levelSelectWorldView, "Prev");
        view.nextButton = Img("Next", start.levelSelectWorldView, "Next");
    }

    static void Game() {
        Obj("Player").AddComponent<PlayerController>();
        Label("CoinsLabel").AddComponent<GameCoinsLabel>();
        for (int i = 1; i <= 3; i++) {
            var block = Obj("HiddenBlock" + i);
            block.tag = "Bonus_Block_Hidden";
            // Edges, NearDetectors and Bonus_Block_Object repeat in all three blocks, so a lookup
            // by name finds HiddenBlock1's first.
            Obj("Edges", block).SetActive(false);
            Obj("NearDetectors", block).SetActive(false);
            Obj("Bonus_Block_Object", block).AddComponent<SpriteRenderer>().enabled = false;
        }

        var store = Obj("Store");
        var gui = store.AddComponent<StoreGUIController>();
        gui.background = Img("Background", store, "Blank");
        gui.toastPrefab = Prefab(Label("Toast"));
        gui.toastPrefab.AddComponent<ToastController>();
        gui.Coins = Label("Coins", store);
        GameObject Row(string name) {
            var row = Obj(name, store);
            Label("Title", row);
            Label("Price", row);
            return row;
        }
        gui.Strawberry = Row("Strawberry");
        gui.Lollipop = Row("Lollipop");
        gui.Shield = Row("Shield");
        gui.ShowHiddenBlocks = Row("ShowHiddenBlocks");
        gui.RemoveAds = Row("RemoveAds");
        gui.WatchVideoCoins = Row("WatchVideoCoins");
        gui.IAP1 = Row("IAP1");
        gui.IAP2 = Row("IAP2");
        gui.IAP3 = Row("IAP3");
        // The store starts inactive, so none of its scripts start until it is activated.
        store.SetActive(false);
    }
}
