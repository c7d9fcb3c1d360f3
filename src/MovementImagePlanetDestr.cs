/*
 * Pans a wide UI image leftwards inside its parent and then runs an end-of-scene step once. Start
 * caches the sizes, starts optional audio and schedules an optional Animator bool. Each fixed step
 * slides the image until the stop test passes. The next step then fades the audio out, activates
 * the start list and either swaps the end-state objects at once or fades the image out first.
 * active drops to false there, so the end step cannot repeat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MovementImagePlanetDestr : MonoBehaviour {

    public float speed;
    private bool active = true;
    public GameObject[] gameObjectsToActiveAtStart;
    public GameObject[] gameObjectsToActiveAtEnd;
    public GameObject[] gameObjectsToDeactiveAtEnd;
    public GameObject textToDeactive;
    private Image image;
    private bool isMoving;
    private float width;
    private int ScreenW;
    private Transform canvas;
    private Vector2 min, max;
    
    /* Fade */
    public bool fade;
    public float timeToFade;
    public float fadeQuantity;
    public float fadeVelocity;
    public float animationTime;
    public string AnimationName;

    /* Manage object Size */
    public Transform canvasLimit;
    public Transform imageLimit;

    /* Sounds */
    public GameObject audioSource;

    void Start() {
        isMoving = true;
        canvas = GameObject.Find("Canvas").transform;

        min = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));

        ScreenW = Screen.width;
        width = GetComponent<RectTransform>().rect.width;

        image = transform.GetComponent<Image>();
        // The Animator bool is scheduled only when a name has been set.
        if (AnimationName != string.Empty) {
            Invoke("DoAnimation", animationTime);
        }

        if (audioSource) {
            audioSource.GetComponent<AudioSource>().Play();
        }
    }    

    void DoAnimation()
    {
        transform.GetComponent<Animator>().SetBool(AnimationName, true);
    }

    void FixedUpdate()
    {
        if (active) {
            if (!isMoving) {
                active = false;
                if (audioSource) {
                    audioSource.GetComponent<PlayAudioClip>().SlowFadeOutCurrSource();
                }
                foreach (GameObject go in gameObjectsToActiveAtStart) {
                    go.SetActive(true);
                }
                CallScreenFadeIn();
                return;
            }
            float distance = -1 * (width / speed);
            float leftPos = width + this.transform.position.x;
            float maxWidth = transform.parent.GetComponent<RectTransform>().rect.width / 2;

            // The pan rate is the image width minus the parent width, divided by speed, per
            // second. Example: width 3000, parent 1000, speed 10 give 200 units per second
            // leftwards.
            this.transform.localPosition += new Vector3((width - maxWidth * 2) / speed * -1, 0, 0) * Time.fixedDeltaTime;

            // Stops once width plus local x falls to half the parent width. In the example that is
            // x = 500 − 3000 = −2500, so starting from x = 0 the pan takes 12.5 s.
            if (maxWidth >= width + this.transform.localPosition.x) {
                isMoving = false;
            }
        }
    }
    private void CallScreenFadeIn()
    {
        if (!fade) {
            foreach (GameObject go in gameObjectsToActiveAtEnd)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in gameObjectsToDeactiveAtEnd)
            {
                go.SetActive(false);
            }
            return;
        }
        // The text object is optional here and is only hidden when one is assigned.
        if (textToDeactive != null) {
            textToDeactive.SetActive(false);
        }

        StartCoroutine(AnimationScreenFadeIn(image, gameObjectsToDeactiveAtEnd, gameObjectsToActiveAtEnd, fadeVelocity, fadeQuantity));
        
    }

    /// <summary>
    /// Steps alpha down by fadeQuantity every fadeVelocity seconds of real time. Objects are
    /// deactivated before others are activated, so one listed in both ends up active.
    /// </summary>
    private IEnumerator AnimationScreenFadeIn(Image image, GameObject[] objectsToDeactive, GameObject[] objectsToActive, float fadeVelocity, float fadeQuantity)
    {
        while (image.color.a > 0)
        {
            image.color = new Color(1, 1, 1, image.color.a - fadeQuantity);                
            yield return new WaitForSecondsRealtime(fadeVelocity);
        }

        foreach (GameObject go in objectsToDeactive)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in objectsToActive)
        {
            go.SetActive(true);
        }
    }
}
