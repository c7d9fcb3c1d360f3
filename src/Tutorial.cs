/*
 * Runs an unlock tutorial step from the PlayerPrefs flags "Unlocker" and "Unlock" together with
 * the resource count in click. Start hides every tutorial element and restores input only when
 * Unlocker is 1 and Unlock is not 1. Otherwise it shows monkeyUnlock. Update compares the
 * resources with unlockTrigger every frame and picks one of two UI states depending on the flags.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public Click click;
    public GameObject monkeyUnlock;
    public GameObject panelToShow;
    public GameObject arrow;
    public GameObject arrow2;
    public GameObject blocker;
    public BoxCollider2D boxToDeactive;
    public float unlockTrigger;

    public GameObject optionBlock;
    public BoxCollider2D tap;
    public GameObject monkeyBlocker;

    const string unlock = "Unlock";
    const string unlockerString = "Unlocker";

    bool unlocker;


    // Start is called before the first frame update
    void Start()
    {
        // The unlocker field holds the inverse of the saved Unlocker flag.
        if (PlayerPrefs.GetInt(unlockerString) == 1)
        {
            unlocker = false;
        }
        else
        {
            unlocker = true;
        }


        // A missing key reads as 0, so on a fresh save this condition fails and only monkeyUnlock
        // is shown.
        if (PlayerPrefs.GetInt(unlock) != 1 && PlayerPrefs.GetInt(unlockerString) == 1)
        {

            monkeyUnlock.SetActive(false);
            panelToShow.SetActive(false);
            arrow.SetActive(false);
            arrow2.SetActive(false);

            blocker.SetActive(false);
            boxToDeactive.enabled = true;
            optionBlock.SetActive(false);
            tap.enabled = true;
            monkeyBlocker.SetActive(false);
        }
        else {
            monkeyUnlock.SetActive(true);          
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With Unlocker at 0, this applies every frame once resources reach the trigger: the panel
        // and blockers are shown and tapping is disabled. Nothing here changes the flags, so this
        // state lasts until other code sets Unlocker.
        if ((float)(click.resurces) >= unlockTrigger && PlayerPrefs.GetInt(unlockerString) == 0)
        {
            panelToShow.SetActive(true);
            blocker.SetActive(true);
            optionBlock.SetActive(true);
            tap.enabled = false;
            monkeyBlocker.SetActive(true);
        }

        // With both flags at 1, the arrows replace monkeyUnlock, and the box collider and tap are
        // disabled while monkeyBlocker is hidden. This block does not touch panelToShow or
        // blocker.
        if ((float)(click.resurces) >= unlockTrigger && PlayerPrefs.GetInt(unlockerString) == 1 && PlayerPrefs.GetInt(unlock) == 1)
        {

            monkeyUnlock.SetActive(false);
            arrow.SetActive(true);
            arrow2.SetActive(true);

            boxToDeactive.enabled = false;


            unlocker = false;

            optionBlock.SetActive(true);
            tap.enabled = false;
            monkeyBlocker.SetActive(false);


        }
    }
}
