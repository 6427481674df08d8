using UnityEngine;

/// <summary>
/// The player's lives and star protection, as far as the store changes them.
/// </summary>
public class PlayerController : MonoBehaviour {
    public int life = 1;
    public bool protectedByStar;

    void Start() {
        GameManager.Instance.playerController = this;
    }

    /// <summary>Raises life to n, never lowers it; life runs from 1 to 3.</summary>
    public void IncreaseLifeTo(int n) {
        if (life < n) life = n;
        print("Life: " + life);
    }

    public void StartProtectedByStar(float time) {
        protectedByStar = true;
        print("Protected by star");
    }
}
