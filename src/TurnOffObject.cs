/*
 * Hides a target after it has been active for 20 seconds, fading its children out over 3 seconds
 * first. The countdown advances only while the target is active. At zero, every child's AlphaFader
 * starts a full fade. After 3 seconds the fades stop, the colours return to opaque, and the target
 * is deactivated with the timer reset.
 */
using UnityEngine;

public class TurnOffObject : MonoBehaviour
{
    float timer;
    float fadeTimer;

    public GameObject objectToTurnOff;
    bool fadeOff;

    public bool on;
    // Start is called before the first frame update
    void Start()
    {
        timer = 20f;
        fadeTimer = 0f;

        on = false;

        fadeOff = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (objectToTurnOff.activeInHierarchy) {
            timer -= Time.deltaTime;
            // fadeTimer also grows before the fade, but it is reset to 0 when the fade begins, so
            // the 3-second check only measures fade time.
            fadeTimer += Time.deltaTime;
        }


        if (timer <= 0 && !fadeOff) {
            foreach(Transform child in objectToTurnOff.transform){
                child.GetComponent<AlphaFader>().startTotalFade();
            }
            fadeTimer = 0f;
            fadeOff = true;
        }

        if (fadeTimer > 3 && fadeOff)
        {
            timer = 20f;

            foreach (Transform child in objectToTurnOff.transform)
            {
                child.GetComponent<AlphaFader>().stopTotalFade();
                // Restores full opacity so the children are visible the next time the target is
                // activated.
                child.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
            fadeOff = false;

            objectToTurnOff.SetActive(false);
        }

        // While on is true, the target is reactivated every frame, even right after being
        // deactivated above.
        if (on) {
            objectToTurnOff.SetActive(true);
        }

    }
}
