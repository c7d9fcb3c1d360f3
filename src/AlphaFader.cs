using UnityEngine;

/// <summary>
/// Pulses the alpha of this object's SpriteRenderer every frame. Each write rebuilds the colour as
/// white, so any tint set elsewhere is lost.
/// </summary>
public class AlphaFader : MonoBehaviour {

	//inseriamo una altro ogettoda fadeare se la scritta voliamo fadeare di piu..
	public GameObject objectToFade;
	//randomiziamo il tempo che ci mette a fare il fade cosi la scritta sembra piu credibile
	float randomTime;
	//true perchè all'inzio la scritta deve tipo fare fade in e poi fadeout
	bool fadeOut;
	//una bool per semplificare quando vogliamo fadeare a zero in un secondo la scritta
	bool totalFade;
	//per distinguere se è la scritta degli asteroidi o la scritta della scermata mappa... l'effetto può cambiare...
	public bool map;


	// Use this for initialization
	void Start () {
	// randomTime is the asteroid-label fade speed in alpha units out of 255 per second. It is
	// drawn once, so each label keeps its own pace.
	randomTime = Random.Range(150, 50);
		fadeOut = true;
	}
	
	// Update is called once per frame
	void Update () {
		//effetto fade mappa
		if(map){
			if(fadeOut){
				// Map labels move 255/6 = 42.5 alpha units per second, bouncing between below 30
				// and above 150, so one leg takes about 2.8 seconds.
				GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GetComponent<SpriteRenderer>().color.a-(Time.deltaTime)/6);
				if(GetComponent<SpriteRenderer>().color.a*255<30){
					fadeOut = false;
				}
			} else {
				if(GetComponent<SpriteRenderer>().color.a*255>150){
					fadeOut = true;
				}
				GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GetComponent<SpriteRenderer>().color.a+(Time.deltaTime)/6);
			}	
		}
		//effetto fade asteroidi normale
		else {
			if(!totalFade){
				if(fadeOut){
					GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GetComponent<SpriteRenderer>().color.a-(Time.deltaTime)*randomTime/255);
					if(GetComponent<SpriteRenderer>().color.a*255<170){
						fadeOut = false;
					}
				} else {
					if(GetComponent<SpriteRenderer>().color.a*255>240){
						fadeOut = true;
					}
					GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GetComponent<SpriteRenderer>().color.a+(Time.deltaTime)*randomTime/255);
				}
			}
			//effetto totalFade asteroidi
			 else {
				// Total fade drops 85 units per second and stops near 15 instead of zero, so the
				// sprite stays faintly visible.
				if(GetComponent<SpriteRenderer>().color.a*255>15){
					GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, GetComponent<SpriteRenderer>().color.a-(Time.deltaTime)/3);
					
				}
			}

		}


	}

	//semplice metodo per cominciare un fade totale
	public void startTotalFade(){
		totalFade = true;
	}
	//semplice metodo per terminare un fade totale
	public void stopTotalFade(){
		totalFade = false;
	}

}
