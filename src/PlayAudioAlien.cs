/*
 * Plays one of two alien idle clips on request, both loaded from Resources in Start.
 */
using UnityEngine;

 
public class PlayAudioAlien : MonoBehaviour {

    public AudioClip idleSound1;
    public AudioClip idleSound2;
    public AudioSource audiosource;

    // Use this for initialization
    void Start () {

        idleSound1 = (AudioClip)Resources.Load("MonsterAudio/fx_alien_idle_01");
        idleSound2 = (AudioClip)Resources.Load("MonsterAudio/fx_alien_idle_02");
        audiosource = GetComponent<AudioSource>();
        audiosource.volume = 0.4f;
    }

    public void PlaySoundIdleAlien()
    {
        // Skips while a clip plays; otherwise each clip has roughly even odds.
        if (audiosource.isPlaying)
            return;

        if(Random.Range(0f,1f) >= 0.5f)
        {
            audiosource.PlayOneShot(idleSound1);
        }
        else
        {
            audiosource.PlayOneShot(idleSound2);
        }
    }
    // Update is called once per frame
    void Update () {
       
    }
}
