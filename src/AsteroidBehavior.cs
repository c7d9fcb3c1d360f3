using UnityEngine;

public class AsteroidBehavior : MonoBehaviour {

	//serve al radomizzatore per avere una velocità piu preceisa
	public float xMoveSpeed;
	public float yMoveSpeed;
	//guida la velocità y o x a zero a seconda del venttirue del canvas
	public bool movingX;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Velocity is reset every frame, so forces and collisions never alter the motion. A
		// positive yMoveSpeed moves down.
		if(movingX){
			GetComponent<Rigidbody2D>().velocity = new Vector2(xMoveSpeed,0);
		}else{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,-yMoveSpeed);
		}

	}
}
