using UnityEngine;


public class BlockColliders : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Runs every frame, so reactivating planets is undone on the next frame.
        GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().deactivate();
	}
}
