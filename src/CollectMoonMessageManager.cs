/*
 * Builds a localized message showing the resources mined across the galaxy's moons and offers a
 * rewarded video. ShowVideo passes the total to the ad component and removes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
public class CollectMoonMessageManager : MonoBehaviour {

	private float moonResourcesCollected;

	// Use this for initialization
	void Start () {
		moonResourcesCollected = 0;

		int[] moonId = GameObject.Find("GameData").GetComponent<GameData>().getGalaxyMoonsId();

		for(int i = 0; i < moonId.Length;i++){
			// Each moon's stored value is rounded before it is added. For example, 2.4 and 3.6
			// give 2 + 4 = 6. A missing key reads as 0.
			moonResourcesCollected += Mathf.Round(PlayerPrefs.GetFloat(moonId[i] + "mined"));
		}

		Text message = transform.FindChild("MoonMessageText").GetComponent<Text>();
		message.text = string.Format(LanguageManager.Instance.GetLocalizedString("moon_message").ToUpper(),moonResourcesCollected.ToString("n0",LanguageManager.Instance.currentCulture));
	}
	public void ShowVideo(){
		SoundManager.sm.PlayClickAudio ();

		GoogleAnalyticsV3.instance.LogScreen("VideoStart");
		UnityAds_CS unityAds = GetComponent<UnityAds_CS>();
		unityAds.advert = UnityAds_CS.Advertise.MoonResources;
		// The ad receives the total as a string, and the popup is destroyed right after the video
		// starts.
		unityAds.PlayVideo (moonResourcesCollected.ToString());
		Destroy (gameObject);

	}
	public void Close(){
		SoundManager.sm.PlayClickAudio ();
		Destroy (gameObject);
	}
}
