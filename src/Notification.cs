/*
 * Shows localized planet notifications in uppercase in a text label. While a notice is handled,
 * coll can be disabled, and it is re-enabled when the notifier is hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{

    public Text text;

    private string msg;

    public BoxCollider2D coll;

    public GameObject notifier;

	// Use this for initialization
	void Start () {
        msg = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void MessageMoon()
    {
        text.text = LanguageManager.Instance.GetLocalizedString("planet_notification_2").ToUpper();
    }

    /// <summary>
    /// Disables coll until Close turns it back on.
    /// </summary>
    public void DeactivateClicks()
    {
        SoundManager.sm.PlayClickAudio();
        coll.enabled = false;
    }
    public void Close()
    {
        SoundManager.sm.PlayClickAudio();
        coll.enabled = true;
        notifier.SetActive(false);
    }

    public void MessageMeteorIsActive()
    {
        text.text = LanguageManager.Instance.GetLocalizedString("planet_notification_3").ToUpper();
    }

    public void MessageProbe()
    {
        text.text = LanguageManager.Instance.GetLocalizedString("planet_notification_1").ToUpper();
    }

    public void MessageAstExpired()
    {
        
    }
}
