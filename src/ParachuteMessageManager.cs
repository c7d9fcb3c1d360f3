/*
 * Works out a parachute reward from the resources-per-second rate without boost and shows it in a
 * localized message. ShowVideo sends the reward to the ad component, then removes this popup and
 * any object tagged PowerUpWin.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParachuteMessageManager : MonoBehaviour {

	decimal resourcesWin; 
	decimal boostRewardWin;

	// Use this for initialization
	void Start () {

		// The saved ResetNumbers value maps 0→1, 2→2, 4→3 and 6→4. Any other value, including odd
		// ones, gives 1.
		switch(PlayerPrefs.GetInt("ResetNumbers")){
		case 0:
			boostRewardWin = 1;
			break;
		case 2:
			boostRewardWin = 2;
			break;
		case 4:
			boostRewardWin = 3;
			break;
		case 6:
			boostRewardWin = 4;
			break;
		default:
			boostRewardWin = 1;
			break;
		}
		resourcesWin = GameObject.Find("GameData").GetComponent<GameData>().directGetCurrentRPSWithoutBoost();
		resourcesWin *= 600;
		// The reward is 600 seconds of the rate, times the multiplier, divided by 3. For example,
		// a rate of 10 with multiplier 2 gives 10·600·2/3 = 4000. The floor below raises anything
		// smaller to 1500.
		resourcesWin = (resourcesWin * boostRewardWin)/3;
		if(resourcesWin < 1500){
			resourcesWin = 1500;
		}

		Text message = transform.FindChild("ParachuteText").GetComponent<Text>();
		// The second format argument is always the fixed string "2".
		message.text = string.Format(LanguageManager.Instance.GetLocalizedString("parachute_message").ToUpper(),resourcesWin.ToString("n0"),"2");
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void ShowVideo(){
		GoogleAnalyticsV3.instance.LogScreen("VideoStart");
		UnityAds_CS unityAds = GetComponent<UnityAds_CS>();
		unityAds.advert = UnityAds_CS.Advertise.Parachute;
		unityAds.PlayVideo (resourcesWin.ToString());
		Destroy (gameObject);
		if(GameObject.FindGameObjectWithTag("PowerUpWin")){
			Destroy(GameObject.FindGameObjectWithTag("PowerUpWin"));
		}


	}

	public void Close(){
		Destroy (gameObject);
	}
}
