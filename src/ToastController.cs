using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message from the store that removes itself after a moment.
/// </summary>
public class ToastController : MonoBehaviour {
    public void SetText(string text) {
        GetComponent<Text>().text = text;
        Destroy(gameObject, 1.5f);
    }
}
