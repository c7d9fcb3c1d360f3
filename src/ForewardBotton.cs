/*
 * Button handlers for tutorial steps. Each one plays the click sound, swaps which texts, arrows
 * and buttons are visible, and writes progress flags to PlayerPrefs. Foreward always acts, while
 * Foreward1 and Foreward2 act only at steps 0 and 6 of upgradeUnlockerString, so repeated taps
 * change nothing.
 */
using UnityEngine;

public class ForewardBotton : MonoBehaviour
{
		public GameObject text1, text2, leftArrow, rightArrow, buttonToClose;
		public GameObject leftArrow1, rightArrow1, textToDeactive1, textToDeactive2, textToActive1, textToActive2, buttonToDeactive;
		public GameObject moonArrowLeft, moonArrowRight, textToDeactive3, textToDeactive4, textToActive3, buttonToDeactive2;
		public BoxCollider2D moonCollider;
		private const string unlock = "Unlock";
		private const string unlockerString = "Unlocker";
		/// <summary>
		/// Same key that Exploring moves from 3 to 4 and from 4 to 6 for the moon slot.
		/// </summary>
		private const string upgradeUnlockerString = "upgradeUnlockerString";

		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		/// <summary>
		/// Runs unconditionally and sets both the "Unlock" and "Unlocker" flags to 1.
		/// </summary>
		public void Foreward ()
		{
				SoundManager.sm.PlayClickAudio ();
				this.text1.SetActive (false);
				this.text2.SetActive (true);
				this.leftArrow.SetActive (false);
				this.rightArrow.SetActive (false);
				PlayerPrefs.SetInt (unlock, 1);
				PlayerPrefs.SetInt (unlockerString, 1);
				buttonToClose.SetActive (false);
				PlayerPrefs.SetInt (unlock, 1);
		}

		public void Foreward1 ()
		{
				SoundManager.sm.PlayClickAudio ();
				// Acts only at step 0, then moves to step 1. The two textToActive fields are
				// optional and null-checked.
				if (PlayerPrefs.GetInt (upgradeUnlockerString) == 0) {
						this.leftArrow1.SetActive (true);
						this.rightArrow1.SetActive (true);
						this.textToDeactive1.SetActive (false);
						this.textToDeactive2.SetActive (false);
						if (textToActive1 != null) {
								this.textToActive1.SetActive (true);
						}
						if (textToActive2 != null) {
								this.textToActive2.SetActive (true);
						}
						buttonToDeactive.SetActive (false);
						PlayerPrefs.SetInt (upgradeUnlockerString, 1);
				}
		}

		/// <summary>
		/// Step 6 is set by Exploring when the moon probe arrives. Once the package is explained the
		/// tutorial moves on to step 7, starting the drain.
		/// </summary>
		public void Foreward2 ()
		{
				SoundManager.sm.PlayClickAudio ();
				// Any other step, e.g. 4 while the moon probe is still travelling, leaves
				// everything unchanged. At step 6 the moon's BoxCollider2D is re-enabled.
				if (PlayerPrefs.GetInt (upgradeUnlockerString) == 6) {
						this.moonArrowLeft.SetActive (true);
						this.moonArrowRight.SetActive (true);
						this.textToDeactive3.SetActive (false);
						this.textToDeactive4.SetActive (false);
						if (textToActive3 != null) {
								this.textToActive3.SetActive (true);
						}
						moonCollider.enabled = true;
						buttonToDeactive2.SetActive (false);
						PlayerPrefs.SetInt (upgradeUnlockerString, 7);
				}
		}
}
