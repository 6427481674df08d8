/*
 * Sets up one level-select button from saved progress and starts that level when the button is
 * pressed. InitButton must run first: it reads the unlock flag and star count stored for this
 * level, chooses between the locked look and the number, castle and star display, and sets locked.
 * LoadLevel checks locked before handing the level to GameManager and loading the gameplay scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

    public GameObject textObject;
    public GameObject castleImage;
    public GameObject stars;
    public Sprite lockedSprite;
    public Sprite[] starsSprites;

    Text text;
    bool locked;

    int lvl;

    // Use this for initialization
    void Start()
    {
    }



    public void InitButton(int lvl, Vector2 position)
    {
        this.lvl = lvl;
        text = textObject.GetComponent<Text>();
        GetComponent<RectTransform>().localPosition = position;
		
		int lvlUnlocked = PlayerPrefs.GetInt(StaticStrings.PrefsUnlockedLevels + lvl);
		int lvlStars = PlayerPrefs.GetInt(StaticStrings.PrefsStars + lvl);
		
        // Missing keys read as 0, so a level with no saved unlock stays locked; level 1 and the
        // unlock-all setting bypass this check.
        if (lvlUnlocked == 0 && lvl > 1 && !StaticStrings.UnlockAllLevels)
        {
            textObject.SetActive(false);
            GetComponent<Image>().sprite = lockedSprite;
            locked = true;
            stars.SetActive(false);
        }
        else
        {
            // Every tenth level, e.g. 10 or 20, shows the castle image in place of the number.
            if(lvl % 10 == 0)
            {
                textObject.SetActive(false);
                castleImage.SetActive(true);
            }

            text.text = "" + lvl;
            locked = false;
            if (lvlStars != 0)
            {
                // Star counts map to sprites starting from 1, e.g. 3 stars uses starsSprites[2],
                // so the count must not exceed the sprite array length.
                stars.GetComponent<Image>().sprite = starsSprites[lvlStars - 1];
            }
            else
            {
                stars.SetActive(false);
            }
        }

    }

    public void LoadLevel()
    {
        if (!locked)
        {
            GameObject.Find("MenuController").GetComponent<AudioSource>().Stop();
            // loadingGUIMenu is the panel StartGame stores in GameManager at startup.
            GameManager.Instance.loadingGUIMenu.SetActive(true);
            GameManager.Instance.CurrentLevel = lvl;
			SceneManager.LoadScene("GameScene");
        }
    }
}
