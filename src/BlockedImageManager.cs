/*
 * Runs a timed screen transition. Start schedules three one-shot callbacks: one switches a list of
 * objects on, one switches another list off, and one finishes the scene step, each after its own
 * configured delay. The finishing step either swaps the end-state objects at once or first fades
 * goToActive's Image out. The Image is fetched in Start, and the fade path depends on it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlockedImageManager : MonoBehaviour {

    public GameObject goToActive;
    public GameObject[] gameObjectsToActiveAtEnd;
    public GameObject[] gameObjectsToDeactiveAtEnd;
    public GameObject textToDeactive;
    public float objectsToActiveTime;
    public float objectsToDeactiveTime;
    public float objectsToFadeInTime;
    public float fadeQuantity;
    public float fadeVelocity;

    public GameObject[] objectsToActive;
    public GameObject[] objectsToDeactive;
    public Image image;
    public bool fade;
    

    void Start() {
        Invoke("ObjectToActive", objectsToActiveTime);
        Invoke("ObjectToDeactive", objectsToDeactiveTime);
        Invoke("CallScreenFadeIn", objectsToFadeInTime);
        image = goToActive.GetComponent<Image>();
    }

    void ObjectToDeactive () {
        for (int i = 0; i < objectsToDeactive.Length; i++) {
            objectsToDeactive[i].SetActive(false);
        }
    }

    void ObjectToActive () {
        for (int i = 0; i < objectsToActive.Length; i++) {
            objectsToActive[i].SetActive(true);
        }
    }

    /// <summary>
    /// With fade off, the end-state objects are toggled at once. Otherwise the text is hidden and
    /// the same toggling waits until the fade coroutine ends.
    /// </summary>
    private void CallScreenFadeIn () {
        if (!fade) {
            foreach (GameObject go in gameObjectsToActiveAtEnd) {
                go.SetActive(true);
            }
            foreach (GameObject go in gameObjectsToDeactiveAtEnd) {
                go.SetActive(false);
            }
            return;
        }
        textToDeactive.SetActive(false);
        StartCoroutine(AnimationScreenFadeIn(image, gameObjectsToDeactiveAtEnd, gameObjectsToActiveAtEnd, fadeVelocity, fadeQuantity));
    }

    /// <summary>
    /// Alpha drops by fadeQuantity every fadeVelocity seconds of real time, so the fade also runs
    /// while Time.timeScale is 0. The colour is rebuilt as white, which drops any tint. Example:
    /// alpha 1, quantity 0.1 and velocity 0.05 give about ten steps over half a second.
    /// </summary>
    private IEnumerator AnimationScreenFadeIn (Image image, GameObject[] objectsToDeactive, GameObject[] objectsToActive, float fadeVelocity, float fadeQuantity) {
        while (image.color.a > 0) {
            image.color = new Color(1, 1, 1, image.color.a - fadeQuantity);
            yield return new WaitForSecondsRealtime(fadeVelocity);
        }

        // Deactivation runs before activation, so an object listed in both lists ends up active.
        foreach (GameObject go in objectsToDeactive) {
            go.SetActive(false);
        }
        foreach (GameObject go in objectsToActive) {
            go.SetActive(true);
        }
    }

    void Update() {
    }
}
