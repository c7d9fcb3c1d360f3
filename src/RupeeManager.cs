/*
 * Moves a gem in a ballistic arc. Start picks upward, sideways and gravity speeds scaled by
 * multiplier, and applies the position and scale set by the spawner. The gem is destroyed after 2
 * seconds. Any scale left unassigned stays a zero vector, so the gem would be invisible.
 */
using UnityEngine;

public class RupeeManager : MonoBehaviour {

    float upSpeed;
    float downSpeed;
    float sideSpeed;
    float downSpeedDelta;
    public Vector3 position;
    public Vector3 scale;
    public float multiplier = 1f;

	// Use this for initialization
    void Start()
    {
        this.upSpeed = Random.Range(5.0f, 7.5f) * multiplier;
        this.sideSpeed = Random.Range(-2.0f, 2.0f) * multiplier;
        this.downSpeedDelta = Random.Range(0.13f, 0.18f) * multiplier;

        transform.localPosition = this.position;
        transform.localScale = this.scale;
        transform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
        Destroy(this.gameObject, 2.0f);

    }

    void FixedUpdate() 
    {
        // downSpeed grows each physics step, so the gem rises until it exceeds upSpeed. With an
        // upward speed of 6 and a gravity step of 0.15, it turns downward after 40 steps.
        this.downSpeed = this.downSpeed + this.downSpeedDelta;

        transform.localPosition = transform.localPosition + new Vector3(this.sideSpeed, this.upSpeed - this.downSpeed, 0);
    }
}
