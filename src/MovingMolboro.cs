/*
 * Slides the Molbi body horizontally by a fixed amount per physics update. It bounces at the
 * viewport edges and reverses at random intervals of 3 to 7 s. It enters from beyond the left edge
 * unless RandomSpawn ran first, and ExitMonster triples the speed toward the side it is on and
 * destroys it after 3 s.
 */
using UnityEngine;

public class MovingMolboro : MonoBehaviour
{

    Vector2 min, max;
    float offsetX;
    int direction;
    bool destroyed;
    bool random;
    float velocity;

    // Use this for initialization
    void Start()
    {
        velocity = 0.015f;
        destroyed = false;
        direction = 1;
        min = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
        offsetX = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * 2;
        EnterMonster();
        Invoke("ChangeDirection", Random.Range(2f, 7f));
    }

    

    public void RandomSpawn()
    {
        random = true;
        transform.localPosition = new Vector2(Random.Range((min.x + offsetX), (max.x - offsetX)), transform.localPosition.y);
    }

    void FixedUpdate()
    {
        // The step is 0.015 units per physics update and is not scaled by time, so the speed
        // depends on the fixed timestep.
        transform.localPosition += new Vector3(direction * velocity, 0, 0);

        if (!destroyed)
        {
            // Unlike MovingDragon, this tests the edges against the centre x with no offsetX.
            // Entering at min.x - offsetX keeps the left test true until the centre crosses min.x,
            // and the flip timer is reset on each of those steps.
            if (transform.localPosition.x > max.x)
            {
                CancelInvoke("ChangeDirection");
                direction = -1;
                Invoke("ChangeDirection", Random.Range(3f, 7f));
            }
            if (transform.localPosition.x < min.x)
            {
                CancelInvoke("ChangeDirection");
                direction = 1;
                Invoke("ChangeDirection", Random.Range(3f, 7f));
            }

        }

    }

    void ChangeDirection()
    {

        CancelInvoke("ChangeDirection");
        direction = -direction;
        Invoke("ChangeDirection", Random.Range(3f, 7f));

    }

    void EnterMonster()
    {
        if (!random)
        {
            transform.localPosition = new Vector2(min.x - offsetX, transform.localPosition.y);
        }
        else
        {
            RandomSpawn();
        }
    }

    public void ExitMonster()
    {

        // Raises the step from 0.015 to 0.045 per update; destroyed turns off the edge bounce.
        velocity = velocity * 3;
        destroyed = true;
        // An x at or above 0 exits to the right; otherwise the body exits to the left.
        if (transform.localPosition.x >= 0)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        CancelInvoke("ChangeDirection");
        GetComponent<BoxCollider2D>().enabled = false;
        Destroy(gameObject, 3);
    }

}
