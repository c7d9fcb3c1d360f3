using UnityEngine;

public class AsteroidRes : MonoBehaviour {

    private string asteroidName;

    private void Awake()
    {
             // Kept across scene loads so an id set in one scene is still readable in the next.
             DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetID(string s)
    {
        asteroidName = s;
    }

    public string GetID()
    {
        return asteroidName;
    }
}
