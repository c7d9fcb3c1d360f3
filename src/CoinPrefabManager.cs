/*
 * Moves the object up 60 local units per second; Start overrides any inspector value of velocity.
 */
using UnityEngine;

public class CoinPrefabManager : MonoBehaviour {
    public float velocity;

	void Start () {
        velocity = 60;
	}

    void FixedUpdate()
    {
        this.transform.localPosition += new Vector3(0, velocity, 0) * Time.fixedDeltaTime;
    }
}
