/*
 * Drives a 2D truck back and forth. It starts moving at moveSpeed and turns around at the first
 * wall it touches. At the next wall it stops, plays the Eject animation and waits changeBase
 * seconds before driving off again. The hitted flag tells the two wall cases apart, startchange
 * runs the countdown, and moveRight sets the sprite's facing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamionMovement : MonoBehaviour
{
    public float moveSpeed;
    public bool moveRight;
    public Transform wallCheck;
    public float wallCheckRadious;
    public LayerMask whatIsWall;
    public bool hittingWall;
    public float changeBase;
    public float change;
    public bool hitted;
    public bool startchange;
    public bool stop;
    public Animator anim;
    // Use this for initialization
    void Start()
    {
      
        change = changeBase;
        GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
        hitted = false;
        startchange = false;
        
    }

    // Update is called once per frame
    void Update()
    {
        hittingWall = Physics2D.OverlapCircle(wallCheck.position, wallCheckRadious, whatIsWall);
        if(startchange)
        {
            change = change - Time.deltaTime;
        }
        // When hitted is false the truck is on its outbound trip, so a wall reverses its direction
        // instead of stopping it.
        if (hittingWall==true&&hitted==false)
        {
            moveRight = !moveRight;
            anim.SetBool("Flip", true);
            GetComponent<Rigidbody2D>().velocity = new Vector2(-moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
            hitted = true;
        }
        else
        {
            // This runs on every frame the check circle still overlaps a wall, toggling moveRight
            // each time.
            if (hittingWall ==true&&hitted==true)
            {
                moveRight = !moveRight;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
                anim.SetBool("Flip", false);
                anim.SetBool("Eject", true);
                startchange = true;
            }
            // The countdown is only checked in this branch, so a frame that takes the first-wall
            // branch skips the restart.
            if (change <= 0)
            {
                startchange = false;
                change = changeBase;
                GetComponent<Rigidbody2D>().velocity = new Vector2(moveSpeed, GetComponent<Rigidbody2D>().velocity.y);
                anim.SetBool("Eject", false);
                hitted = false;

            }
        }
        // An x scale of -4 mirrors the sprite. While moveRight is false, the x velocity is also
        // forced to -moveSpeed on each frame.
        if (moveRight)
        {
            transform.localScale = new Vector3(4, 4, 4); 
        }

        else
        {
            transform.localScale = new Vector3(-4, 4, 4);
            GetComponent<Rigidbody2D>().velocity=new Vector2(-moveSpeed,GetComponent<Rigidbody2D>().velocity.y);
        }
    }
}
