/*
 * Builds one page of the level map and slides the strip of pages sideways. Init places page index
 * at x = index * 800, picks its background, fills it with up to twenty level buttons and hides the
 * arrow at either end. NextWorld and PrevWorld tween the parent's horizontal offsets by 800 times
 * the parent's scale. GameManager.canSlideWorlds guards the slide, so a press during the 0.4 s
 * tween is ignored until the completion callback sets the flag again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectWorldView : MonoBehaviour {

    public GameObject buttonPrefab;
    public Sprite[] backgroundSprites;
    public GameObject BackgroundObject;

    public GameObject prevButton;
    public GameObject nextButton;

    public void Init(int index)
    {
        int i = index;
        // Pages beyond the sprite list reuse the last background, e.g. with three sprites, index 5
        // gets sprite 2.
        if (index >= backgroundSprites.Length)
        {
            i = backgroundSprites.Length - 1;
        }
        BackgroundObject.GetComponent<Image>().sprite = backgroundSprites[i];
        transform.localPosition = new Vector2(index * 800, 0);

        InitButtons(index);

        if (index == 0)
            prevButton.SetActive(false);

        // The last page index is ceil(LevelsCount / 20) - 1, e.g. 45 levels give pages 0 to 2, so
        // page 2 loses its next arrow.
        if (Mathf.Ceil(StaticStrings.LevelsCount / 20f) - 1 == index)
        {
            nextButton.SetActive(false);
        }
    }

    void InitButtons(int index)
    {
        float deltaCoord = 85;
        int j = 0;
        // Each page has four rows of five; row i holds levels i*5+1 to i*5+5, e.g. page 1 starts
        // at row 4 with levels 21 to 25.
        for (int i = index * 4; i < (index * 4) + 4; i++)
        {
            for (int u = 0; u < 5; u++)
            {
                int lvlocal = i * 5 + u + 1;
                // Returning instead of skipping ends the whole page at the last level.
                if (lvlocal > StaticStrings.LevelsCount)
                    return;
                GameObject clone = (GameObject)Instantiate(buttonPrefab);
                clone.transform.SetParent(transform, false);
                // With spacing 85, columns sit at x -170, -85, 0, 85 and 170, and rows j 0 to 3
                // sit at y 127.5, 42.5, -42.5 and -127.5.
                clone.GetComponent<LevelButton>().InitButton(lvlocal, new Vector2(-deltaCoord * 2 + u * deltaCoord, deltaCoord / 2 + deltaCoord - j * deltaCoord));
            }
            j++;
        }

    }

    public void NextWorld()
    {
        if (GameManager.Instance.canSlideWorlds)
        {
            GameManager.Instance.canSlideWorlds = false;

            Vector2 minOffset = transform.parent.GetComponent<RectTransform>().offsetMin;

            // iTween calls ApplySlide and enableCanSlideWorlds by name on this object, so renaming
            // either method stops the slide or leaves sliding disabled.
            iTween.ValueTo(gameObject, iTween.Hash("time", 0.4f, "from", minOffset.x, "to", minOffset.x - 800 * transform.parent.transform.localScale.x, "easetype", iTween.EaseType.easeOutBounce,
                "onupdate", "ApplySlide", "oncomplete", "enableCanSlideWorlds"));
        }
    }
    public void PrevWorld()
    {
        if (GameManager.Instance.canSlideWorlds)
        {
            GameManager.Instance.canSlideWorlds = false;
            Vector2 minOffset = transform.parent.GetComponent<RectTransform>().offsetMin;

            iTween.ValueTo(gameObject, iTween.Hash("time", 0.4f, "from", minOffset.x, "to", minOffset.x + 800 * transform.parent.transform.localScale.x, "easetype", iTween.EaseType.easeOutBounce,
                "onupdate", "ApplySlide", "oncomplete", "enableCanSlideWorlds"));
        }

    }

    void ApplySlide(float position)
    {
        Vector2 minOffset = transform.parent.GetComponent<RectTransform>().offsetMin;
        Vector2 maxOffset = transform.parent.GetComponent<RectTransform>().offsetMax;

        // Both offsets take the tweened x value while their y values are kept.
        transform.parent.GetComponent<RectTransform>().offsetMin = new Vector2(position, minOffset.y);
        transform.parent.GetComponent<RectTransform>().offsetMax = new Vector2(position, maxOffset.y);
    }

    void enableCanSlideWorlds()
    {
        GameManager.Instance.canSlideWorlds = true;
    }
}
