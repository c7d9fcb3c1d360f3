/*
 * Removes its popup 20 seconds after Start, or earlier when Destroy is called, which also plays a
 * click sound.
 */
using UnityEngine;

public class DestroyNotificationMonster : MonoBehaviour {
	bool canClick;
	bool firstclick;

	// Use this for initialization
	void Start () {
		Invoke("DestroyObject",20f);
		Invoke ("Clicked", 2f);
	}
	public void Destroy () {
		

		SoundManager.sm.PlayClickAudio ();
		DestroyObject(gameObject);
	}
	public void DestroyObject(){
			Destroy (gameObject);
	}
	void Clicked () {
		canClick = true;
	}
}
