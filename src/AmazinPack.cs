using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AmazinPack : MonoBehaviour {
	/// <summary>
	/// Static, so one panel serves every package. setCanvas must have been called before any
	/// package lands.
	/// </summary>
	static private GameObject amazinCanvas;
	bool ground;

	void Awake(){

	}
	// Use this for initialization
	void Start () {
		ground = false;
	}
	
	// Update is called once per frame
	void Update () {
		//se abbiamo toccato il sueiolo il pacco si fadea e una volta che è a meno del 20 muore
		if(ground){
			GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255,(byte)(GetComponent<SpriteRenderer>().color.a*255-Time.deltaTime*100));
			// At 100 alpha units per second, an opaque package falls below 0.2 (51 of 255) in
			// about two seconds and is destroyed.
			if(GetComponent<SpriteRenderer>().color.a<0.2){
				Destroy (gameObject);
			}
		}
	}

	//quando tocca il suolo
	void OnTriggerEnter2D(Collider2D other){

		if(other.name.Equals("ColliderPacco")){
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().gravityScale = 0f;
			//richiamo il panello canvas che lancerà il video
			amazinCanvas.SetActive(true);
			amazinCanvas.GetComponent<AmazinCanvas>().rollVideo();
			//faccio fadeare i pacchetti
			ground = true;

	
		}
		
	}
	//setter per ottere il pannello atttraverso l'astronave
	public void setCanvas(GameObject canvas){
		amazinCanvas = canvas;
	}

}
