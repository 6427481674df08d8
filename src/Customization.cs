/*
 * Lets the player page through four character models and saves the choice in PlayerPrefs under
 * "charac" as a number from 1 to 4. Start hides every entry of Chars except the first. forward and
 * backward step the static counter with wrap-around and call Character, which shows only the
 * matching model and saves its number. CharacterSelection instead saves a number chosen by this
 * object's own name. Because counter is static, all instances share it, and it keeps its value
 * across scene loads while the app runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Customization : MonoBehaviour {
    private string Playername;
    public GameObject[] Chars;
    /// <summary>
    /// Starts at 1, which matches Start leaving only Chars[0] visible on the first load.
    /// </summary>
    private static int counter = 1;
    // Use this for initialization
    void Start () {
        Playername = gameObject.name;
        // The loop starts at 1 so Chars[0] stays active; Character also needs Chars to hold at
        // least four entries.
        for (int i = 1; i < Chars.Length; i++) {
            Chars[i].SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void CharacterSelection() {
        // Any name other than the four cases leaves the stored choice unchanged.
        switch (Playername) {
            case ("Fabio"):
                PlayerPrefs.SetInt("charac", 1);
                break;
            case ("Mario"):
                PlayerPrefs.SetInt("charac", 2);
                break;
            case ("Luigi"):
                PlayerPrefs.SetInt("charac", 3);
                break;
            case ("Princess"):
                PlayerPrefs.SetInt("charac", 4);
                break;
        }
    }

    public void forward() {
        // Moves before use, as backward does, so counter is the character on screen.
        counter++;
        // Wraps 4 to 1, so pressing forward from the fourth character shows the first again.
        if (counter > 4) {
            counter = 1;
        }
        Character(counter);
    }
    public void backward() {
        counter--;
        if (counter < 1) {
            counter = 4;
        }
         Character(counter);
    }
    /// <summary>
    /// Only 1 to 4 have an effect; any other num changes neither the models nor the stored choice.
    /// </summary>
    void Character(int num) {
        if (num == 1) {
            PlayerPrefs.SetInt("charac", 1);
            Chars[0].SetActive(true);
            Chars[1].SetActive(false);
            Chars[2].SetActive(false);
            Chars[3].SetActive(false);
            print(num);
        }
        if (num == 2) {
            PlayerPrefs.SetInt("charac", 2);
            Chars[0].SetActive(false);
            Chars[1].SetActive(true);
            Chars[2].SetActive(false);
            Chars[3].SetActive(false);
            print(num);
        }
        if (num == 3) {
            PlayerPrefs.SetInt("charac", 3);
            Chars[0].SetActive(false);
            Chars[1].SetActive(false);
            Chars[2].SetActive(true);
            Chars[3].SetActive(false);
            print(num);
        }
        if (num == 4) {
            PlayerPrefs.SetInt("charac", 4);
            Chars[0].SetActive(false);
            Chars[1].SetActive(false);
            Chars[2].SetActive(false);
            Chars[3].SetActive(true);
            print(num);
        }
    }
}
