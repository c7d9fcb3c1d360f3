/*
 * Counts lifeTime down by frame time and destroys the object once it falls below zero.
 */
using UnityEngine;

public class DestroyObjectOverTime : MonoBehaviour {

    public float lifeTime;

    void Start () {
	
	}

    void Update() {
        lifeTime -= Time.deltaTime;

        if (lifeTime < 0) {
            Destroy(this.gameObject);
        }
    }
}
