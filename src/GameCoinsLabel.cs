using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's coin label: registered so the store can refresh it after a purchase.
/// </summary>
public class GameCoinsLabel : MonoBehaviour {
    void Start() {
        GameManager.Instance.gameCoinsObject = gameObject;
        GetComponent<Text>().text = StaticStrings.coinsText + "\n" + GameManager.Instance.coins;
    }
}
