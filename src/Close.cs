using UnityEngine;

/// <summary>
/// Panel close handler wired to a button. Closing always plays the click sound and hides
/// canvasToClose.
/// </summary>
public class Close : MonoBehaviour {

    public GameObject canvasToClose;
    public BoxCollider2D coll;
    public bool onPlanet;
    public bool IsMeteorPanel;

	public BoxCollider2D noTap;
    public GameObject shopBlock;
    public GameObject spaceBlock;
    public GameObject optionBlock;

    private const string upgradeUnlockerString = "upgradeUnlockerString";

    void Start() {
        
    }

    void Update() {

    }

    public void Closer() {
        SoundManager.sm.PlayClickAudio();
        // An unlock counter at exactly 10 advances to 11 on any panel close, and at 9 (the moon
        // panel closed after collecting) to 10; other values are left untouched.
        if (PlayerPrefs.GetInt(upgradeUnlockerString) == 10) {
            PlayerPrefs.SetInt(upgradeUnlockerString, 11);
        }
        else if (PlayerPrefs.GetInt(upgradeUnlockerString) == 9) {
            PlayerPrefs.SetInt(upgradeUnlockerString, 10);
        }

        if (onPlanet) {
            coll.enabled = true;
        }

        canvasToClose.SetActive(false);

        if (IsMeteorPanel) {
            // Time scale returns to 1 here, so a pause set while a meteor panel was open ends when
            // it closes.
            Time.timeScale = 1;
			noTap.enabled = true;
            shopBlock.SetActive(false);
            spaceBlock.SetActive(false);
            optionBlock.SetActive(false);
        }
    }
}
