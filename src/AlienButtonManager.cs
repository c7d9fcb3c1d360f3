/*
 * Makes a button play a short animation at random intervals and opens or closes a shop panel when
 * it is pressed. StartAnimation reschedules itself through Invoke, so the animation pulses repeat.
 * MenuManager keeps track of the open state in isOpen and calls OpenMcMenu or CloseMcMenu. Both of
 * those look up the scene objects by name on every call and switch the input-block collider.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AlienButtonManager : MonoBehaviour {

	Animator buttonAnim;

	/// <summary>
	/// This flag only gates opening, so a menu that is already open can still be closed.
	/// </summary>
	public bool canOpen = true;
	bool isOpen;

	GameObject inputBlock;
	// Use this for initialization
	void Start () {
		buttonAnim = GetComponent<Animator> ();
		// The first pulse comes 2 to 30 seconds after Start.
		Invoke ("StartAnimation", Random.Range (2f, 30f));
		inputBlock = GameObject.Find("InputBlockShop");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void StartAnimation () {
		buttonAnim.SetBool ("StartAnim", true);

		// The bool stays true for 0.1 s, which gives the Animator a short trigger, and then the
		// next pulse is queued 15 to 40 s later.
		Invoke ("StopAnimation", 0.1f);
		Invoke ("StartAnimation",Random.Range(15f, 40f));
	}

	void StopAnimation () {
		buttonAnim.SetBool ("StartAnim", false);
	}

		
	public void MenuManager () {
		print("APEERTOOOOOOO");
		if (isOpen) {
			CloseMcMenu ();
			isOpen = false;
		} else if (canOpen) {
			OpenMcMenu ();
			isOpen = true;
		}
	}

	public void OpenMcMenu () {

		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().alpha = 1f;
		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().interactable = true;
		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().blocksRaycasts = true;
        GameObject.Find("BlackImageNewShops").GetComponent<CanvasGroup>().alpha = 1f;
        // Replays AlienImage's first animation clip from normalized time 0 each time the shop
        // opens.
        GameObject.Find("AlienImage").GetComponent<Animator>().Play(GameObject.Find("AlienImage").GetComponent<Animator>().runtimeAnimatorController.animationClips[0].name, -1, 0f);	
		// The collider is enabled only while the shop is open, and CloseMcMenu disables it again.
		inputBlock.GetComponent<BoxCollider2D>().enabled = true;
	}

	public void CloseMcMenu () {
		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().alpha = 0f;
		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().interactable = false;
		GameObject.Find ("McShop").GetComponent<CanvasGroup> ().blocksRaycasts = false;
        GameObject.Find("BlackImageNewShops").GetComponent<CanvasGroup>().alpha = 0f;
		inputBlock.GetComponent<BoxCollider2D>().enabled =  false;
	}
}
