/*
 * When the public timer reaches zero, loads the map scene that matches the stage in ResetNumbers:
 * 0, 2, 4 and 6 give Map to Map4. Any other value loads nothing, and the check repeats every
 * frame.
 */
using UnityEngine;

public class AutoLoadLevel2 : MonoBehaviour {
    public float timer;
    private const string resetNumbers = "ResetNumbers";

    // Use this for initialization
    void Awake()
    {
    }

    void Start () {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        timer = timer - Time.deltaTime;
        if (timer <= 0)
        {
            switch (PlayerPrefs.GetInt(resetNumbers))
            {
                case 0:
                    Application.LoadLevel("Map");
                    break;
                case 2:
                    Application.LoadLevel("Map2");
                    break;
                case 4:
                    Application.LoadLevel("Map3");
                    break;
                case 6:
                    Application.LoadLevel("Map4");
                    break;
                default:
                    break;
            }
        }
    }
}
