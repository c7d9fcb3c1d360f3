/*
 * Types localized lines into a Text one character at a time with a typing sound. Start translates
 * and uppercases each entry of fillTexts, loosens line spacing for Japanese and Chinese, and
 * starts the coroutine. The three arrays are read with the same index, so secondToWait and
 * secondToFill need at least as many entries as fillTexts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TexCutScenetManager : MonoBehaviour {

    public Text text;

    public string[] fillTexts;
    public float[] secondToWait;
    public float[] secondToFill;
    private AudioClip typeAudio;   

    void Start() {
        if (LanguageManager.Instance.locale == "ja" || LanguageManager.Instance.locale == "zh")
            text.lineSpacing = 1.1f;

        typeAudio = (AudioClip)Resources.Load("Audio/CutScene1/fx_type");
        for (int i = 0; i < fillTexts.Length; i++) {
            fillTexts[i] = LanguageManager.Instance.GetLocalizedString(fillTexts[i]).ToUpper();
        }
        StartCoroutine(FillText());
    }

    private IEnumerator FillText() {
        for (int i = 0; i < fillTexts.Length; i++) {
            // A zero fill time clears the text before the wait and never yields in the inner loop.
            // The whole line then appears at once, though a sound still plays for each non-space
            // character in that frame.
            if (secondToFill[i] == 0) {
                text.text = "";
            }
            yield return new WaitForSeconds(secondToWait[i]);
            for (int j = 1; j <= fillTexts[i].Length; j++) {
                string textShow = fillTexts[i].Substring(0, j); ;
                if (textShow[textShow.Length-1] != ' ') {
                    SoundManager.sm.PlayFastAudio(typeAudio, Random.Range(0.08f, 0.12f), Random.Range(0.8f, 1.1f));
                }
                text.text = textShow;
                
                if (secondToFill[i] != 0) {
                    yield return new WaitForSeconds(secondToFill[i]);
                }
            }
        }
    }
}
