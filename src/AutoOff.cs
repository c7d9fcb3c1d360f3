using UnityEngine;

public class AutoOff : MonoBehaviour {

    private float time;
    public GameObject tutnOff;
    private const string deactivate = "Deactivate";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        time = time + Time.deltaTime;
        // After 10 s this repeats every frame; Deactivate is one shared key for every instance.
        if(time >= 10f)
        {
            tutnOff.SetActive(false);
            PlayerPrefs.SetInt(deactivate, 1);
        }
	}
}
