/*
 * Flies a coin-carrying monster around the view in short random dashes, and a single tap on it
 * pays one coin. Start reads the view bounds from GameData, measures the child sprite, starts the
 * alternating PlayMovement/StopMovement cycle and fades its audio in. After 6 s SetEscape sends it
 * away. Each fixed step pushes it back when it is out of bounds, and otherwise adds a sine wobble
 * to its current heading. A tap pays through CoinManagerScript, lets the coin rise on its own and
 * triggers the same escape.
 */
using UnityEngine;

public class MonsterCoinMovement : MonoBehaviour {
    
    private Vector2 min, max;
    private float speed;
    private float offsetX;
    private float offsetY;
    private Vector3 randomDirection;
    private Vector3 startDirection;
    private bool isEscaped;
    private float curveSpeed;
    private float fTime;
    private GameObject coinMonster;
    private bool canChange = true;
    private bool isStopped = true;
    private bool canOppositeX = true;
    private bool canOppositeY = true;
    

	void Start () {
        coinMonster = transform.FindChild("CoinMonster").gameObject;
        curveSpeed = 20;
        startDirection = new Vector3(1, 1, 0);
        speed = 11;
        GameData GD = GameObject.Find("GameData").GetComponent<GameData>();
        min = GD.min;
        max = GD.max;
        // Full sprite width and height, which let the monster pass one sprite size beyond the side
        // edges before it turns back.
        offsetX = coinMonster.GetComponent<SpriteRenderer>().sprite.bounds.extents.x * 2;
        offsetY = coinMonster.GetComponent<SpriteRenderer>().sprite.bounds.extents.y * 2;

        PlayMovement();
        this.GetComponent<AudioSource>().Play();
        SoundManager.sm.StartCoroutine(SoundManager.sm.AudioSourceFadeIn(this.GetComponent<AudioSource>(), 0.1f, 0.05f, 0.4f));

        /* Limitation */
        Invoke("SetEscape", 6f);
    }

    void FixedUpdate()
    {
        if (isEscaped) {
            ManageEscape();
            return;
        }
        // Side limits reach outward by the sprite size, while vertical limits are pulled inward, 4
        // above the bottom and 2 below the top. The inward push is normalized, so the monster
        // drifts back at 1 unit per second. It keeps that heading inside until StopMovement picks
        // a new one.
        if (transform.localPosition.x < min.x - offsetX || transform.localPosition.x > max.x + offsetX) {            
            startDirection = OppositeDirectionX();
            transform.localPosition += startDirection.normalized * Time.fixedDeltaTime;
        } else if (transform.localPosition.y < min.y + 4 || transform.localPosition.y > max.y - 2) {
            startDirection = OppositeDirectionY();            
            transform.localPosition += startDirection.normalized * Time.fixedDeltaTime;
        } else {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step, so with curveSpeed 20 the
            // wobble phase gains 20 radians per second, about three cycles.
            fTime += Time.deltaTime * curveSpeed;

            /* Random Movement (Curve one) */
            Vector3 randomDirectionMovement;
            Vector3 startDirectionMovement;            
            // Paused, it only bobs vertically by a small sine. Moving, it wobbles diagonally and
            // advances along its heading, all scaled by speed. Example: speed 10, heading (1,0)
            // and sine 1 give (15,5) times the step.
            if (isStopped) {
                randomDirectionMovement = new Vector3(0, Mathf.Sin(fTime) * 0.05f, 0);
                startDirectionMovement = new Vector3(0, 0, 0);
            } else {
                randomDirectionMovement = new Vector3(Mathf.Sin(fTime) * 0.5f, Mathf.Sin(fTime) * 0.5f, 0);
                startDirectionMovement = startDirection.normalized;
            }
            transform.localPosition += (randomDirectionMovement + startDirectionMovement) * speed * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Aims the new heading back toward the origin: x is drawn on the side opposite the current x,
    /// and y between -1 and 0 or between 0 and 3.5. Example: at (2,1) x comes from min.x..0 and y
    /// from -1..0. Outside y -1..3 the old heading is kept.
    /// </summary>
    private void CalculateRandomDirection () {
        Vector2 cmin = min;
        Vector2 cmax = max;

        cmin.y = -1;
        cmax.y = 3.5f;

        if (transform.localPosition.y > 3 || transform.localPosition.y < -1) {
            return;
        }

        if (transform.localPosition.x >= 0) {
            cmax.x = 0;
        }
        if (transform.localPosition.x < 0) {
            cmin.x = 0;
        }
        if (transform.localPosition.y >= 0) {
            cmax.y = 0;
        }
        if (transform.localPosition.y < 0) {
            cmin.y = 0;
        }

        startDirection = new Vector3(Random.Range(cmin.x, cmax.x), Random.Range(cmin.y, cmax.y), 0).normalized;
    }

    private Vector3 OppositeDirectionX() {
        if (transform.localPosition.x >= 0) {
            return new Vector3(-0.05f, 0, 0);
        }
        return new Vector3(0.05f, 0, 0);
    }

    private Vector3 OppositeDirectionY() {
        if (transform.localPosition.y >= 0) {
            return new Vector3(0, -0.05f, 0);
        }
        return new Vector3(0, 0.05f, 0);
    }

    /// <summary>
    /// Pauses for 0.2–0.4 s and picks a new heading, then hands back to PlayMovement, so the two
    /// keep alternating.
    /// </summary>
    private void StopMovement() {
        isStopped = true;
        CalculateRandomDirection();

        Invoke("PlayMovement", Random.Range(0.2f, 0.4f));
    }

    /// <summary>
    /// Each dash draws a speed from 6 to 20 and lasts 0.2–0.3 s.
    /// </summary>
    private void PlayMovement() {
        speed = Random.Range(6f, 20);
        isStopped = false;
        Invoke("StopMovement", Random.Range(0.2f, 0.3f));
    }

    /// <summary>
    /// Flies diagonally up and outward on whichever side of x = 0 it is on, at twice the current
    /// speed, and the object is removed about 10 s after escaping.
    /// </summary>
    private void ManageEscape () {
        
        if (transform.localPosition.x >= 0) {
            transform.localPosition += new Vector3(1, 0.5f, 0) * 2 * speed  * Time.fixedDeltaTime;
        } else {
            transform.localPosition += new Vector3(-1, 0.5f, 0) * 2 * speed * Time.fixedDeltaTime;
        }
        Destroy(this.gameObject, 10);
    }

    private void SetEscape() {
        isEscaped = true;
        SoundManager.sm.StartCoroutine(SoundManager.sm.AudioSourceFadeOut(this.GetComponent<AudioSource>(), 0.1f, 0.05f));        
    }

    void OnMouseDown() {
        SoundManager.sm.PlayCoinAudio();
        // The collider is turned off so only the first tap pays. The coin sprite is detached so it
        // keeps rising on its own while the parent escapes, and goes with it 10 s later.
        GetComponent<Collider2D>().enabled = false;
        coinMonster.transform.SetParent(null);
        Destroy(coinMonster, 10);
        CoinManagerScript.cm.AddSaveShowCoin(1);
        isEscaped = true;
        // Each call lifts the detached coin by 3.5 times the fixed step.
        InvokeRepeating("CoinMovementUp", 0, 0.01f);        
    }

    private void CoinMovementUp() {
        coinMonster.transform.localPosition += new Vector3(0, 1, 0) * 3.5f * Time.fixedDeltaTime;       
    }
}
