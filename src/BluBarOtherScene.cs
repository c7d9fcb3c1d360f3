using UnityEngine;
using UnityEngine.UI;

public class BluBarOtherScene : MonoBehaviour
{
    private float timeElapsed;
	private float timeToElapse;
	public Image bluBar;
    const string timetag = "timetag";

	// Use this for initialization
	void Start () {
        this.timeToElapse = 240f;
	}
	
	// Update is called once per frame
	void Update () {
		this.timeElapsed = PlayerPrefs.GetFloat (timetag);
			// Drains from full at 0 seconds elapsed to empty at 240; e.g. 60 gives 0.75.
			bluBar.fillAmount = (this.timeToElapse - this.timeElapsed)/this.timeToElapse;

	}
}
