/*
 * Plays Tridley idle and wing clips on its own AudioSource at volume 0.15. The clips and source
 * are loaded in Start, so the play methods expect Start to have run.
 */
using UnityEngine;

public class PlayAudioDragon : MonoBehaviour {

    public AudioClip wingSound1;
    public AudioClip wingSound2;
    public AudioClip wingSound3;
    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioSource audiosource;

    // Use this for initialization
    void Start()
    {

        idleSound1 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_noise");
        wingSound1 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap1");
        wingSound2 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap2");
        wingSound3 = (AudioClip)Resources.Load("MonsterAudio/Tridley/fx_tridley_flap3");

        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.15f;
    }

    public void PlaySoundIdleDragon()
    {
        // Plays on about 20% of calls.
        if (Random.Range(0f, 1f) >= 0.8f)
        {
            audiosource.PlayOneShot(idleSound1);
        }

    }

    public void PlaySoundWingDragon()
    {
        // The ranges split 0 to 1 into thirds with no gap, so each call plays exactly one flap
        // clip.
        float randomValue = Random.Range(0f, 1f);
        if (randomValue < 0.33f)
        {
            audiosource.PlayOneShot(wingSound1);
        }
        if (randomValue >= 0.33f && randomValue <= 0.66f)
        {
            audiosource.PlayOneShot(wingSound2);
        }
        if (randomValue > 0.66f)
        {
            audiosource.PlayOneShot(wingSound3);
        }

    }
}
