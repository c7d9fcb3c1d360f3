/*
 * Closes a tutorial popup when Destroy is called, but only after 3 seconds have passed. The click
 * sound plays either way.
 */
using UnityEngine;

public class DestroyTutorialMonster : MonoBehaviour {
	bool canClick;
	bool firstclick;

	// Use this for initialization
	void Start () {
		Invoke ("Clicked", 3f);
	}
	public void Destroy () {


		SoundManager.sm.PlayClickAudio ();
		if (canClick) {
            Destroy(gameObject);
		}
	}
	public void DestroyObject(){
		Destroy (gameObject);
	}
	void Clicked () {
		canClick = true;
	}
}
