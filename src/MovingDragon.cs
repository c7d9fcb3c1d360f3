/*
 * Moves the dragon sideways across the camera view with an oscillating wobble. It bounces at the
 * screen edges and reverses at random times through a ChangeDirection invoke that reschedules
 * itself. It enters from beyond the right edge unless RandomSpawn ran first, and ExitMonster
 * speeds it up toward one side and destroys it after 3 s.
 */
using UnityEngine;

public class MovingDragon : MonoBehaviour
{

    Vector2 min, max;
    float offsetX;
    float curveSpeed;
    int direction;
    bool destroyed;
    bool random;
    float velocity;
    float fTime;

    // Use this for initialization
    void Start()
    {
        velocity = 0.7f;
        curveSpeed = 9f;
        destroyed = false;
        direction = -1;
        min = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        max = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
        offsetX = GetComponent<SpriteRenderer>().sprite.bounds.extents.x * 2;
        EnterMonster();
        Invoke("ChangeDirection", Random.Range(2f, 7f));
    }

    

    public void RandomSpawn()
    {
        random = true;
        // Keeps a full sprite width of space from each edge.
        transform.localPosition = new Vector2(Random.Range((min.x + offsetX), (max.x - offsetX)), transform.localPosition.y);
    }

    void FixedUpdate()
    {
        fTime += Time.deltaTime * curveSpeed;
        // Both axes use the same sine, so the wobble runs along a diagonal; with curveSpeed 9, one
        // cycle lasts about 0.7 s.
        Vector3 targetPosHeight = new Vector3(Mathf.Sin(fTime) * 1f, Mathf.Sin(fTime) * 1.5f, 0);
        Vector3 targetPos = new Vector3(direction * velocity, 0, 0);


        transform.localPosition += (targetPosHeight + targetPos) * Time.fixedDeltaTime;


        if (!destroyed)
        {
            // Entering at max.x + offsetX keeps this true until the dragon has moved two widths
            // left. Each of those steps resets the flip timer, so no random reversal fires during
            // the entry.
            if (transform.localPosition.x + offsetX > max.x)
            {
                CancelInvoke("ChangeDirection");
                direction = -1;
                Invoke("ChangeDirection", Random.Range(3f, 7f));
            }
            if (transform.localPosition.x - offsetX < min.x)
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
            transform.localPosition = new Vector2(max.x + offsetX, transform.localPosition.y);
        } else
        {
            RandomSpawn();
        }
    }

    public void ExitMonster()
    {

        // Raises the speed from 0.7 to 2.1; destroyed turns off the edge bounce so the dragon can
        // leave the screen.
        velocity = velocity * 3;
        destroyed = true;
        if (transform.localPosition.x >= 0)
        {
            // An x at or above 0 exits to the right; otherwise the dragon exits to the left.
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
