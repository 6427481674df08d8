/*
 * Starts each menu effect animation after a random delay of up to one second and at a random slow
 * speed, so copies play out of step.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<Image>().enabled = false;
        Invoke("start", Random.Range(0, 1f));
	}
    void start()
    {
        GetComponent<Image>().enabled = true;
        GetComponent<Animator>().speed = Random.Range(0.1f, 0.3f);
        GetComponent<Animator>().Play("Menu_Effect");
    }
}
