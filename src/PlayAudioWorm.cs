/*
 * Plays the worm's idle sounds at a quarter volume and picks its battle animator controller from
 * the number of resets; PlaySoundIdleWorm does nothing while a clip is playing, otherwise plays
 * one of the two clips at even odds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayAudioWorm : MonoBehaviour
{
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioSource audiosource;

	void Start ()
    {
        idleSound1 = Resources.Load("MonsterAudio/fx_worm_idle_01") as AudioClip;
        idleSound2 = Resources.Load("MonsterAudio/fx_worm_idle_02") as AudioClip;

        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.25f;

        // ResetNumbers/2 + 1 clamped to 1..4: 0 or 1 resets give 1, 5 gives 3, and 6 or more give
        // 4.
        ChangeWormAspectForPlanet(Mathf.Clamp((PlayerPrefs.GetInt("ResetNumbers") / 2) + 1, 1, 4));
    }

    public void PlaySoundIdleWorm()
    {
        if (audiosource.isPlaying)
        {
            return;
        }
        else
        {
            if (Random.Range(0.0f, 1.0f) >= 0.5f)
            {
                audiosource.PlayOneShot(idleSound1);
            }
            else
            {
                audiosource.PlayOneShot(idleSound2);
            }
        }
    }

    private void ChangeWormAspectForPlanet(int resetNumber)
    {
        this.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animations/Worms/Worm_" + resetNumber + "/WormBattle" + resetNumber);
    }

}
