using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Reward panel for a landed package. rollVideo must run before getReward, because it sets adBool,
/// boost and res, and those decide what getReward pays.
/// </summary>
public class AmazinCanvas : MonoBehaviour {

	public int boostRewardLevel=1; 
	public Sprite collect;
	public Sprite video;
	public Button videoButton;
	//il suo stesso gameobject
	public GameObject self;
	private bool adBool;
	//boolean che disegna se il pannello è in boost
	private bool boost;
	public UnityAds_CS unityAds;
	//res di impostata a seconda come si evolve la partita
	private int res;
	private GameData data;
	//i secondi da dare per il collect
	public int timeRewardCollect;
	//i secondi che bisogna dare per il video
	public int timeRewardVideo;
	//la scritta den resByAmazinBox
	public Text resLabel;
	//la quantità minima di res regalata dal resByAmazinBox dev3
	public int minRewVideo;
	//la quantità minima di res regalata dal resByAmazinBox asset
	public int minRewCollect;
	//L'immagine del diamante del testo
	public RectTransform diamantino;
	//la sua posizione iniziale
	private Vector2 diamondStartPos;
	public Text testo;
	public AudioClip kachink;
	private GameObject click;
	// Use this for initialization
	void Start () {
		print ("BoostRewardLevel" + boostRewardLevel);
		data = GameObject.Find ("GameData").GetComponent<GameData> ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	//chiutde il pannello
	public void close(){
		SoundManager.sm.PlayClickAudio ();
		self.SetActive(false);
	}
	//consegna il reward
	public void getReward(){
		SoundManager.sm.PlayClickAudio ();
		if (Options.getSfx ()) {
			AudioSource.PlayClipAtPoint(kachink,Vector3.zero);
		}
		if(adBool){
			GoogleAnalyticsV3.instance.LogScreen ("VideoStart");
			unityAds.PlayVideoAmazin(res);

		}else if(boost){
			GoogleAnalyticsV3.instance.LogScreen ("VideoStart");
			unityAds.PlayVideoAmazinBoost();
		}else{
			//aggiugniamo collect ai res 
			GameObject.Find ("areapianeta_0").GetComponent<Click> ().resurces = GameObject.Find ("areapianeta_0").GetComponent<Click> ().resurces + res;
		}
		self.SetActive(false);
	}

	//se la variabile boost è false allora abbiamo il randomizzatore che estrae tra collect reward video o rwdboostvideo
	public void rollVideo(){

		if(Advertisement.IsReady()){
			// x runs from 0 to 98. A value of 40 and up (59 of 99) gives the direct collect. 25 to
			// 39 gives the booster video only at booster level 1 or more. Everything else gives
			// the reward video.
			int x = Random.Range(0,99);
			if(x>=40){//collecct
				videoButton.image.sprite=collect;
				adBool = false;
				boost = false;
				testo.text = LanguageManager.Instance.GetLocalizedString("amazin_order_1").ToUpper();
				// AmazinPack activates this panel and calls rollVideo in the same frame, before
				// Start has run, so GameData may still need looking up here.
				if(data==null){
					data = GameObject.Find ("GameData").GetComponent<GameData> ();
				}
				// Pays twice the per-second income for timeRewardCollect seconds, scaled by
				// boostRewardLevel, truncated. Example: 10 per second, 30 seconds, level 1 gives
				// 600. Never below minRewCollect.
				res =(int) (data.directGetCurrentRPSWithoutBoost () * timeRewardCollect * boostRewardLevel*2);
				if(res<minRewCollect){
					res = minRewCollect;
				}
			}else if (x>=25 && GameObject.Find ("areapianeta_0").GetComponent<Click> ().getBoosterLevel () >= 1){//boost
				adBool= false;
				boost = true;
				videoButton.image.sprite=video;
				testo.text = LanguageManager.Instance.GetLocalizedString("amazin_order_3").ToUpper();
			}else{//video affiniy
				adBool = true;
				boost = false;
				videoButton.image.sprite=video;
				testo.text = LanguageManager.Instance.GetLocalizedString("amazin_order_2").ToUpper();
				if(data==null){
					data = GameObject.Find ("GameData").GetComponent<GameData> ();
				}
				res =(int) (data.directGetCurrentRPSWithoutBoost () * timeRewardVideo * boostRewardLevel);
				if(res<minRewVideo){
					res = minRewVideo;
				}
			}
		}else{//no ads
			adBool = false;
			boost = false;
			if(data==null){
				data = GameObject.Find ("GameData").GetComponent<GameData> ();
			}
			// Without ads the collect uses neither boostRewardLevel nor the doubling.
			res =(int) (data.directGetCurrentRPSWithoutBoost () * timeRewardCollect);
			if(res<minRewCollect){
				res = minRewCollect;
			}
			videoButton.image.sprite=collect;
			testo.text = LanguageManager.Instance.GetLocalizedString("amazin_order_1").ToUpper();
		}
		// The boost choice computes no amount, so the diamond and number are hidden.
		if(!boost){

			diamantino.gameObject.SetActive(true);
			resLabel.text = ""+ res.ToString("n0");
		}else{
			diamantino.gameObject.SetActive(false);
			resLabel.text ="";
		}

	}
}
