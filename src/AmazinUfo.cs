using UnityEngine;

public class AmazinUfo : MonoBehaviour {
	public int minWait;
	public int maxWait;
	public GameObject ufoPref;
	public Transform startPosSx;
	public Transform startPosDx;
	//il tempo che è trascorso fino alla prossima uscita del boost
	float timeElapsed;
	//il ranodm tra min e max che scegliamo come tempo tra un boost e l'altro
	float timeToElapse;


	/// <summary>
	/// These overwrite any values set in the Inspector.
	/// </summary>
	void Awake () {
		minWait = 35;
		maxWait = 150;
	}
	// Use this for initialization
	void Start () {
		timeElapsed = 0;
		rerollTimer();
	}
	
	// Update is called once per frame
	void Update () {

		//incremento tempo fino alla prossima uscita
		timeElapsed = timeElapsed + Time.deltaTime;

		//powerup attivi?
		if(GameObject.FindGameObjectWithTag("PowerUpWin") || BoosterManagerScript.bm.boosterActived.Count > 0 ){
			// timeElapsed keeps growing during power-ups, so a UFO can appear as soon as they end
			// if the wait has already passed.
			return;

		}else if(timeElapsed>timeToElapse){//powerup non attivi?
			
			//resetto il tempoche è passato.
			timeElapsed = 0;
			//rirandmizzo il timeToElapse
			rerollTimer();
			// With no right start point the UFO always starts left. With no left point, a roll of
			// 0 falls through to the right.
			if(startPosDx != null){
				//randomizziamo da quale lato apparira (dx o sx)
				int x = Random.Range(0,2);
				//con random 0 parte da sinistra
				if(x==0 && startPosSx != null){
					GameObject ufo = (GameObject)Instantiate(ufoPref,startPosSx.position-new Vector3(0f,0f,0f), Quaternion.identity);
				//con random 1 parte da destra
				} else {
					GameObject ufo = (GameObject)Instantiate(ufoPref,startPosDx.position-new Vector3(0f,0f,0f), Quaternion.identity);
				}
			//senza destra il boost esce a sinistra
			} else {
				GameObject ufo = (GameObject)Instantiate(ufoPref,startPosSx.position-new Vector3(0f,0f,0f), Quaternion.identity);
			}

		}
	}

	void rerollTimer(){
		// Integer overload: the wait is a whole number of seconds from minWait to maxWait - 1,
		// here 35 to 149.
		timeToElapse = Random.Range(minWait,maxWait);

	}

}
