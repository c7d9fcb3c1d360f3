using UnityEngine;
using UnityEngine.UI;

public class CellaRossaAsteroid : MonoBehaviour
{
    private const string cellarossa = "Cellarossa";

    public GameObject cellaRossa;
    // Use this for initialization
    void Start()
    {
        // The key is "Cellarossa" plus this object's map id. A value of 1 shows the marker; a
        // missing key reads as 0 and leaves it hidden.
        if (PlayerPrefs.GetInt(cellarossa + this.gameObject.GetComponent<MapInstantiator>().id) == 1)
        {
            cellaRossa.SetActive(true);

        }
    }

    // Update is called once per frame
    void Update()
    {
  
    }
}
