using UnityEngine;
using System.Collections;

public class ArrowMovement : MonoBehaviour {

	public float speed;
	bool change;
	public float timeToChange;
	float elapsedTime;

	// Use this for initialization
	void Start () {
		elapsedTime = 0f;
		change = false;
	}
	
	// Update is called once per frame
	void Update () {
		//effettua il movimento della freccia usando un sinusiode della X quando elapsedTime cambia x cambia come se ci trovassimo su un piano cartesiano
		elapsedTime = elapsedTime + Time.deltaTime;
		// Velocity follows sin of elapsed time, so the arrow sways with a period of 2π, about 6.3
		// seconds. This overrides physics each frame.
		GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sin(elapsedTime)*speed,0);
	}

	/// <summary>
	/// Must be started with StartCoroutine. It waits timeToChange, sets change for another
	/// timeToChange, then clears it.
	/// </summary>
	public IEnumerator SetChange(){

			yield return new WaitForSeconds (timeToChange);

			change = true;

			yield return new WaitForSeconds (timeToChange);

			change = false;
	}

}
