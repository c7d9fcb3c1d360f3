/*
 * Sways a cloud sideways. Each frame the Rigidbody2D gets a horizontal velocity of speed times the
 * sine of elapsed seconds, with vertical velocity forced to zero, so one back-and-forth takes
 * about 6.28 s.
 */
using UnityEngine;
using System.Collections;

public class CloudMovement : MonoBehaviour {

    public float speed;
    private bool change;
    public float timeToChange;
    private float elapsedTime;

    void Start() {
        elapsedTime = 0f;
        change = false;
    }

    void Update() {
        elapsedTime += Time.deltaTime;
        GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sin(elapsedTime) * speed, 0);
    }

    public IEnumerator SetChange () {
        yield return new WaitForSeconds(timeToChange);
        change = true;
        yield return new WaitForSeconds(timeToChange);
        change = false;
    }
}
