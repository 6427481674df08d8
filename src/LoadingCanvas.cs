/*
 * Shows the loading screen using the background for the current level's group of twenty, e.g.
 * level 21 uses backgrounds[1], and hands that sprite to GameManager for the store screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingCanvas : MonoBehaviour {
    public GameObject background;
    public GameObject text;
    
    public Sprite[] backgrounds;

    void Start()
    {
        background.GetComponent<Image>().sprite = backgrounds[(GameManager.Instance.CurrentLevel - 1) /20];
        text.GetComponent<Text>().text = StaticStrings.loadingText;
        GameManager.Instance.menusBackSprite = background.GetComponent<Image>().sprite;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
