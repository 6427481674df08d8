// Stand-in for iTween, the tweening asset: a small working replacement of Hash and ValueTo, with the
// one ease type that the scripts use.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public enum EaseType { easeOutBounce }

    Hashtable args;
    float elapsed;

    public static Hashtable Hash(params object[] args) {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Over "time" seconds of frames sends "onupdate" the eased value from "from" to "to", then "oncomplete".</summary>
    public static void ValueTo(GameObject target, Hashtable args) {
        target.AddComponent<iTween>().args = args;
    }

    void Update() {
        elapsed += Time.deltaTime;
        float from = (float)args["from"], to = (float)args["to"], t = elapsed / (float)args["time"];
        gameObject.SendMessage((string)args["onupdate"], t >= 1 ? to : from + (to - from) * EaseOutBounce(t));
        if (t >= 1) {
            gameObject.SendMessage((string)args["oncomplete"]);
            Destroy(this);
        }
    }

    static float EaseOutBounce(float t) {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
