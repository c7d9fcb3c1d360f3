using UnityEngine;

public class AnimStopper : MonoBehaviour {


	public Animator anim;
	public float timer;
	float time;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
		time = time + Time.deltaTime;
		// Once timer is reached, Stop is set to true on every later frame.
		if(time>=timer){
			anim.SetBool("Stop",true);
		}
	}
}
