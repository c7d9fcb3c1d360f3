/*
 * Floats a parachute that drifts left while looping in a small circle and swaying, plays two clips
 * alternately as it swings, and opens a message once when tapped. Start fades its audio in and
 * schedules a fade-out at 18 s and destruction at 30 s.
 */
using UnityEngine;

public class ParachuteMovement : MonoBehaviour {

    private float fTime;
    private float direction;
    private bool isPressed;
    private AudioClip audioMovem;
    private AudioClip audioMovem2;


    private float velocity = 0.5f;
    private float curveSpeed = 2;

    private bool canPlay = true;
    private bool playLeft = true;

    void Start() {
        audioMovem = Resources.Load<AudioClip>("Audio/Parachute/fx_parachute_1");
        audioMovem2 = Resources.Load<AudioClip>("Audio/Parachute/fx_parachute_2");

        SoundManager.sm.StartCoroutine(SoundManager.sm.AudioSourceFadeIn(this.GetComponent<AudioSource>(), 0.1f, 0.05f, 0.4f));
        direction = -1;
        Destroy(this.gameObject, 30);
        Invoke("StopAudioSource", 18);
    }

    void FixedUpdate() {

        fTime += Time.deltaTime * curveSpeed;

        /* Random Movement (Curve one) */
        Vector3 randomDirectionMovement = new Vector3(Mathf.Cos(fTime) * 1.5f, Mathf.Sin(fTime) * 1.5f, 0);
        Vector3 startDirectionMovement = new Vector3(direction * velocity, 0, 0);        
        transform.localPosition += (randomDirectionMovement + startDirectionMovement) * Time.fixedDeltaTime;

        // Tilt swings up to 12 degrees each way in step with the loop. The test reads the
        // quaternion's z component, which is sin(angle/2), so 0 to 0.1 means a tilt of 0 to about
        // 11.5 degrees.
        Vector3 m_EulerAngleVelocity = new Vector3(0, 0, Mathf.Sin(fTime) * 12);
        this.transform.localRotation = Quaternion.Euler(m_EulerAngleVelocity);
        if (transform.localRotation.z >= 0 && transform.localRotation.z <= 0.1f) {          
            PlayLeftSound();
        }
    }

    /// <summary>
    /// isPressed limits the tap to one message, placed at the centre of ResourcesCanvas at scale
    /// 1.39.
    /// </summary>
    void OnMouseDown() {
        if (!isPressed) {
            GameObject obj = (GameObject)Instantiate(Resources.Load("ParachuteMessage"));
            obj.transform.SetParent(GameObject.Find("ResourcesCanvas").transform);
            obj.transform.localScale = new Vector3(1.39f, 1.39f, 1);
            obj.transform.localPosition = new Vector3(0, 0, 0);
            isPressed = true;
        }
    }





    /// <summary>
    /// Alternates the two clips. canPlay blocks further sounds for 0.8 s, so the many frames inside
    /// the tilt window give at most one sound per 0.8 s. ChangeCanPlay toggles the flag and is only
    /// scheduled right after the flag turns false.
    /// </summary>
    private void PlayLeftSound () {
        if (!canPlay) {
            return;
        }
        if (playLeft) {
            this.GetComponent<AudioSource>().PlayOneShot(audioMovem);
            Invoke("ChangeCanPlay", 0.8f);
            canPlay = false;
            playLeft = false;
            return;
        }
        this.GetComponent<AudioSource>().PlayOneShot(audioMovem2);
        Invoke("ChangeCanPlay", 0.8f);
        canPlay = false;
        playLeft = true;
    }

    private void ChangeCanPlay () {
        canPlay = !canPlay;
    }

    private void StopAudioSource () {
        SoundManager.sm.StartCoroutine(SoundManager.sm.AudioSourceFadeOut(this.GetComponent<AudioSource>(), 0.1f, 0.05f));
    }
}
