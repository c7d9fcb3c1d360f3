/*
 * Routes every sound effect through one AudioSource that Awake adds to this object. Clips play
 * with PlayOneShot, so overlapping effects don't cut each other off, and all effects are skipped
 * while the player has them turned off. The three volume fields are only stored here. The two
 * coroutines ramp the volume of any AudioSource they are given up or down.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sound effects and music volumes, on the "GameData" object. Effects play only when
/// Options.getSfx() is on.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager sm;

    public float battleMusicVolume = 0.5f;
    public float mainThemeVolume = 0.5f;
    public float allarmGiantMonsterVolume = 0.5f;

    public AudioClip clickAudio;
    public AudioClip buyAudio;
    public AudioClip noBuyAudio;
    public AudioClip openMenuAudio;
    public AudioClip closeMenuAudio;
    public AudioClip coinAudio;
    public AudioClip laserBreakAudio;
    public AudioClip sonarAudio;

    private AudioSource source;

    void Awake()
    {
        sm = this;
        // sm and source exist only after Awake, so playing before it finds source null.
        source = gameObject.AddComponent<AudioSource>();
    }

    public void PlayClickAudio() { Play(clickAudio); }
    public void PlayBuyAudio() { Play(buyAudio); }
    public void PlayNoBuyAudio() { Play(noBuyAudio); }
    public void PlayOpenMenuAudio() { Play(openMenuAudio); }
    public void PlayCloseMenuAudio() { Play(closeMenuAudio); }
    public void PlayCoinAudio() { Play(coinAudio); }
    public void PlayLaserBreak() { Play(laserBreakAudio); }
    public void PlaySonarSound() { Play(sonarAudio); }

    void Play(AudioClip clip)
    {
        PlayFastAudio(clip, 1, 1);
    }

    public void PlayFastAudio(AudioClip clip, float volume, float pitch)
    {
        if (Options.getSfx())
        {
            // Pitch is set on the shared source and stays for later one-shots until the next call
            // changes it. Play always resets it to 1.
            source.pitch = pitch;
            source.PlayOneShot(clip, volume);
        }
    }

    public IEnumerator AudioSourceFadeIn(AudioSource audioSource, float wait, float step, float target)
    {
        while (audioSource != null && audioSource.volume < target)
        {
            // The clamp makes the last step land exactly on target; for example, 0.45 + 0.1 with
            // target 0.5 gives 0.5.
            audioSource.volume = Mathf.Clamp(audioSource.volume + step, 0, target);
            yield return new WaitForSeconds(wait);
        }
    }

    public IEnumerator AudioSourceFadeOut(AudioSource audioSource, float wait, float step)
    {
        while (audioSource != null && audioSource.volume > 0)
        {
            audioSource.volume -= step;
            yield return new WaitForSeconds(wait);
        }
    }
}
