/*
 * Moves the monster sideways within the camera's width, bouncing at the edges until ExitMonster
 * sends it away. Start measures the view and sprite, then either parks the monster off the right
 * edge or, if RandomSpawn already ran, re-places it now that bounds exist. Nothing moves until
 * ChangeCanMove flips canMove to true.
 */
using UnityEngine;

 
public class MovingChuchu : MonoBehaviour
{

    Vector2 min, max;
    float offsetX;
    float curveSpeed;
    int direction;
    bool destroyed;
    bool random;
    float velocity;
    float fTime;
    bool canMove;
    public bool isEscaped;


    void Start()
    {

        velocity = 0.7f;
        curveSpeed = 9f;
        destroyed = false;
        direction = -1;
        min = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
        // Full sprite width, used to keep random spawns one width inside each edge and to park
        // entries two widths past the right.
        offsetX = GetComponent<SpriteRenderer>().sprite.bounds.extents.x *2;

        EnterMonster();

    }

    public void RandomSpawn()
    {
        random = true;
        print("Randoooooom");
        transform.localPosition = new Vector2(Random.Range(min.x + offsetX, max.x-offsetX), transform.localPosition.y);
        print("RAAAND" + transform.localPosition.x);
    }

    private void FixedUpdate()
    {
        if (!canMove)
            return;

        fTime += Time.deltaTime *curveSpeed;

        var forwardCalc = new Vector3(0,0,0);
        var curveCalc = new Vector3(direction * velocity, 0, 0);

        // Only x changes: at velocity 0.7 and a 0.02 s step it moves 0.014 units.
        transform.localPosition += (forwardCalc + curveCalc) * Time.fixedDeltaTime;

        // After ExitMonster the edge checks stop, so the monster keeps going until its timed
        // Destroy.
        if(!destroyed)
        { 
           if(transform.localPosition.x > max.x)
            {
                direction = -1;
            }

            if(transform.localPosition.x < min.x)
            {
                direction = 1;
            }
        }
  
    }

    void ChangeDirection()
    {
        if (isEscaped)
            return;

        if(Random.Range(0f, 1f) <= 0.25f)
        {
            direction = -direction;
        }
       
    }

    public void ChangeCanMove()
    {
        canMove = !canMove;
        
    }

    void EnterMonster()
    {

        if(!random)
        {
            print("ENTEEEER");
            transform.localPosition = new Vector2(max.x+offsetX*2, transform.localPosition.y);
        }
        else
        {
            RandomSpawn();
        }
     
            
        
    }

    public void ExitMonster()
    {
        velocity *= 3.5f;

        destroyed = true;
        // Exits toward the nearer side; x of 0 or more leaves right.
        if (transform.localPosition.x >= 0)
            direction = 1;
        else
            direction = -1;

        GetComponent<BoxCollider2D>().enabled = false;
        Destroy(gameObject, 3.5f);
    }



}
