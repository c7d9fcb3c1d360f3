/*
 * A floating damage number: each instance gets a random font size from 15 to 34 and a rise speed
 * of 1 to 3 units per physics step, and is destroyed after 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageScript : MonoBehaviour
{
    float yVelocity;

    void Awake()
    {
        transform.GetComponent<Text>().fontSize = Random.Range(15, 35);
        yVelocity = Random.Range(1.0f, 3.0f);
    }

    void Start()
    {
        transform.localScale = new Vector3(1, 1, 1);
        Destroy(gameObject, 3.0f);
    }

    void FixedUpdate()
    {
        gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, yVelocity, 0);
    }

}
