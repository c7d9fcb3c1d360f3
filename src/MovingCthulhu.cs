/*
 * Moves the Cthulhu body through three phases, set by the upMoving, movemMoving and downMoving
 * flags. It also fades a shared redBackground sprite with coroutines from GameData. EnterMonster
 * either starts the rise from the bottom of the camera view or, if SpawnPosition ran first, places
 * the body already raised. FixedUpdate adds the current phase's motion every physics step, and
 * ExitMonster switches to the descent and destroys the object after 5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingCthulhu : MonoBehaviour {
    SpriteRenderer redBackground;

    Vector2 min, max;
    float offsetX;
    float curveSpeed;
    int direction;
    bool destroyed;
    bool random;
    float velocity;
    float fTime;

    /// <summary>
    /// The height where the rise ends and the hovering phase, with the collider enabled, begins.
    /// </summary>
    float yToReach = 1.7f;

    public bool isEscaped;

    public bool upMoving;
    public bool downMoving;
    public bool movemMoving;

    /// <summary>
    /// Created once in Start; starting one again resumes the same enumerator rather than beginning
    /// a new fade.
    /// </summary>
    IEnumerator fadeIn, fadeOut;

    void Awake()
    {
        redBackground = GameObject.Find("redBackground").GetComponent<SpriteRenderer>();
        
    }

    // Use this for initialization
    void Start()
    {
        fadeIn = GameObject.Find("GameData").GetComponent<GameData>().AnimationColorFadeIn(redBackground, 0.1f, 0.05f); ;
        fadeOut = GameObject.Find("GameData").GetComponent<GameData>().AnimationColorFadeOut(redBackground, 0.05f, 0.01f); ;
        velocity = 0.6f;
        curveSpeed = 2f;
        destroyed = false;
        direction = -1;
        // Viewport corners in world space; min.y is the bottom edge where the rise starts.
        min = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
        offsetX = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * 2;
        EnterMonster();
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime equals the fixed step, so fTime grows by curveSpeed
        // per second.
        fTime += Time.deltaTime * curveSpeed;
        Vector3 targetPos = new Vector3(0, 0, 0);
        Vector3 targetPos1 = new Vector3(0, 0, 0);

        // During the rise, x sways by cos(fTime)*0.3 while y climbs at velocity, which is 0.6
        // units per second.
        if (upMoving)
        {
            targetPos = new Vector3(Mathf.Cos(fTime) * 0.3f, 0, 0);
            targetPos1 = new Vector3(0, velocity, 0);
            if (transform.localPosition.y >= yToReach)
            {
                // The movemMoving block below runs in this same step and overwrites both vectors,
                // so the rise stops at once.
                upMoving = false;
                movemMoving = true;
                GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        if (movemMoving)
        {
            // While hovering, the body bobs vertically with an amplitude factor of 0.3 and does
            // not drift.
            targetPos = new Vector3(0, Mathf.Sin(fTime) * 0.3f, 0);
            targetPos1 = new Vector3(0, 0, 0);
        }

        if (downMoving)
        {
            targetPos = new Vector3(0, 0, 0);
            // After ExitMonster doubles velocity, this is 1.2 units per second, about 6 units
            // before the object is destroyed at 5 s.
            targetPos1 = new Vector3(0, -velocity, 0); ;
        }



        transform.localPosition += (targetPos + targetPos1) * Time.fixedDeltaTime;


        if (!destroyed)
        {
            if (transform.localPosition.x > max.x)
            {
                direction = -1;
            }
            if (transform.localPosition.x < min.x)
            {
                direction = 1;
            }

        }

    }

    void ChangeDirection()
    {
        if (isEscaped)
        {
            return;
        }
        if (Random.Range(0.0f, 1.0f) <= 0.25f)
        {
            direction = -direction;
        }
    }

    void EnterMonster()
    {
        if (!random)
        {
            // The collider stays off during the rise; FixedUpdate turns it on when the body
            // reaches yToReach.
            GetComponent<BoxCollider2D>().enabled = false;
            transform.localPosition = new Vector2(transform.localPosition.x, min.y ) ;

            upMoving = true;
            StopCoroutine(fadeIn);
            StartCoroutine(fadeOut);
        } else
        {
            // random is only true after SpawnPosition, so this branch shows the monster hovering
            // immediately with the background fully opaque white.
            print("sto su");
            GetComponent<BoxCollider2D>().enabled = true;
            transform.localPosition = new Vector2(0, yToReach);
            upMoving = false;
            movemMoving = true;
            redBackground.color = new Color(1, 1, 1, 1);
        }
    }

    public void SpawnPosition()
    {
        transform.localPosition = new Vector2(0, yToReach);
        upMoving = false;
        movemMoving = true;
        random = true;
        redBackground.color = new Color(1, 1, 1, 1);
    }

    public void ExitMonster()
    {

        // Doubles the Start value of 0.6 to 1.2.
        velocity = velocity * 2;
        upMoving = false;
        movemMoving = false;
        downMoving = true;
        StopCoroutine(fadeOut);
        StartCoroutine(fadeIn);
        GetComponent<BoxCollider2D>().enabled = false;
        Destroy(gameObject, 5);
    }

}
