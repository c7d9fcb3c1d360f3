/*
 * Drives a drone through a two-phase wall cycle. The first hit stops it and plays Eject, and
 * changeBase seconds later sends it left. The next hit stops it and plays Idle, and changeBase2
 * seconds later sends it right. hitted alternates between the two phases. Each countdown runs only
 * while its start flag is set and then resets to its base value.
 */
using UnityEngine;

public class DroneMovement : MonoBehaviour {

    public float moveSpeed;
    public bool moveRight;

    public Transform wallCheck;
    public float wallCheckRadious;
    public LayerMask whatIsWall;
    public bool hittingWall;

    public float changeBase;
    public float changeBase2;
    private float change;
    private float change2;

    private bool hitted;

    private bool startchange;
    private bool startchange2;

    public Animator anim;

    void Start() {
        change = changeBase;
        change2 = changeBase2;
        GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
        hitted = false;
        startchange = false;
    }

    void Update() {
        
        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadious, whatIsWall);

        // Each countdown starts only after its wall hit arms it, so both can run at once when hits
        // come close together.
        if (startchange) {
            change -= Time.deltaTime;
        }
        if (startchange2) {
            change2 -= Time.deltaTime;
        }

        if (hittingWall && !hitted) {
            moveRight = !moveRight;
            anim.SetBool("Eject", true);
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            startchange = true;
            hitted = true;
        } else if (hittingWall && hitted) {
            moveRight = !moveRight;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            anim.SetBool("Idle", true);
            startchange2 = true;
            hitted = false;
        }

        // These velocities are fixed as left after the first phase and right after the second;
        // moveRight only sets facing.
        if (change <= 0) {
            startchange = false;
                change = changeBase;
                GetComponent<Rigidbody2D>().velocity = new Vector2(-moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                anim.SetBool("Eject", false);
            
        }
        if (change2 <= 0) {
            startchange2 = false;
            change2 = changeBase2;
            GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
            anim.SetBool("Idle", false);
        }
        

        // Facing mirrors a fixed scale of 4, negative on x for left.
        if (moveRight) {
            transform.localScale = new Vector3(4f, 4f, 4f);
        } else {
            transform.localScale = new Vector3(-4f, 4f, 4f);
        }
    }
}
