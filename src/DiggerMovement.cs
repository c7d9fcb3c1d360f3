/*
 * Walks a digger sideways until a circle at wallCheck overlaps the wall layers. It then halts and
 * plays the Dig animation, and after changeBase seconds of touching the wall it turns around and
 * walks off at moveSpeed.
 */
using UnityEngine;

public class DiggerMovement : MonoBehaviour {

    public float moveSpeed;
    public bool moveRight;

    public Transform wallCheck;
    public float wallCheckRadious;
    public LayerMask whatIsWall;
    private bool hittingWall;
    public float changeBase;
    private float change;
    public Animator anim;

    void Start() {
        change = changeBase;
        // The initial velocity is moveSpeed toward the side moveRight names.
        GetComponent<Rigidbody2D>().velocity = new Vector2(moveRight ? moveSpeed : -moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
    }

    void Update() {

        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadious, whatIsWall);
        
        if (hittingWall) {
            anim.SetBool("Dig", true);
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            // The timer counts down only while the wall is touched and is not reset when contact
            // ends, so separate short touches add up.
            change -= Time.deltaTime;
            if (change <= 0) {
                moveRight = !moveRight;
                change = changeBase;
                anim.SetBool("Dig", false);
                if (!moveRight) {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                } else {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                }
            }
        }

        if (moveRight) {
            // The x scale of -4 mirrors the sprite to face left; the size stays the same.
            transform.localScale = new Vector3(4f, 4f, 4f);
        } else {
            transform.localScale = new Vector3(-4f, 4f, 4f);
        }
	}
}
