/*
 * Offers a public call that erases every PlayerPrefs key and value.
 */
using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour {

	void Start () {
        
    }
	
	void Update () {
	
	}

    public void DeleteAll() {
        PlayerPrefs.DeleteAll();
    }
}
