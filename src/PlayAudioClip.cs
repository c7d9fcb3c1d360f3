using System.Collections;
using UnityEngine;

/// <summary>
/// Fades out this object's AudioSource and stops it.
/// </summary>
public class PlayAudioClip : MonoBehaviour {

    public void SlowFadeOutCurrSource()
    {
        StartCoroutine(FadeOut(GetComponent<AudioSource>()));
    }

    IEnumerator FadeOut(AudioSource source)
    {
        while (source.volume > 0)
        {
            source.volume -= 0.02f;
            yield return new WaitForSeconds(0.1f);
        }
        source.Stop();
    }
}
