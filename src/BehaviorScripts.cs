/*
 * Drives clickable flying objects and an idle animation timer. Each meteor variant finds the
 * scene's GameData and Click objects in Start and reassigns its Rigidbody2D velocity every frame.
 * On a click it disables its collider, plays a sound if effects are enabled, and credits
 * Click.resurces with a reward based on the resources-per-second rate (the plain meteor only in
 * scenes it recognizes). It then spawns a value label and particle burst and destroys itself 0.4
 * seconds later. MonkeyMagic separately raises an animator flag at a randomly chosen interval.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

 
public class MeteorsBehavior : MonoBehaviour
{

    #region variables

    public float xMoveSpeed;
    public float yMoveSpeed;
    /// <summary>
    /// Located in Start; its resurces total receives every reward.
    /// </summary>
    public Click click;
    public Animator anim;
    /// <summary>
    /// When true the meteor travels horizontally at xMoveSpeed, otherwise it falls at yMoveSpeed;
    /// it also decides where the popup appears.
    /// </summary>
    public bool movingX;
    /// <summary>
    /// Template for the floating reward label; its text is overwritten just before each copy is
    /// made.
    /// </summary>
    public TextMesh values;
    public Transform position;
    public ParticleSystem rupees;
    public AudioClip destroyAudio;
    const string resetNumbers = "ResetNumbers";
    private GameData data;

    #endregion variables

    #region Start functions

    // Use this for initialization
    void Start()
    {

        int lowerValue = 6;
        int upperValue = 18;
        int averageValue = (lowerValue + upperValue) / 2;

        // Random.Range with int arguments excludes the upper bound, so the speed is a whole number
        // from 6 to 17. The same number becomes the sorting order, so faster meteors draw over
        // slower ones.
        yMoveSpeed = Random.Range(lowerValue, upperValue);
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = (int)yMoveSpeed;

        // Adjusts the scale around the midpoint 12. Speed 6 adds -0.5 to each axis, 12 adds 0 and
        // 17 adds about 0.42, so faster meteors look larger.
        float scale = yMoveSpeed / averageValue - 1;
        transform.localScale += new Vector3(scale, scale, scale);

        data = GameObject.Find("GameData").GetComponent<GameData>();
        click = FindObjectOfType<Click>();

        int xWingChances = Random.Range(0, 100);

        // Range(0, 100) yields 0 to 99, so the five values 0 through 4 give a 5% chance of the
        // alternate animation.
        if (xWingChances <= 4)
        {
            GetComponent<Animator>().SetBool("XWing", true);
        }

        // Removes an unclicked meteor after five seconds; a click removes it sooner through
        // WaitAndDestroy.
        Invoke("DestroyNotClicked", 5f);
    }

    #endregion Start functions

    #region Update functions
    /// <summary>
    /// Velocity is set every frame, so the speed fields alone decide the motion.
    /// </summary>
    void Update()
    {
        if (movingX)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(xMoveSpeed, 0);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, -yMoveSpeed);
        }

    }

    #endregion Update functions

    #region meteorClicked functions

    void OnMouseDown()
    {
        // Divisor for every reward below; at 1 it leaves the amounts unchanged.
        int tiedTo = 1;

        // Disabling the collider first stops further OnMouseDown calls, so a meteor pays out once
        // even during its 0.4 second destroy delay.
        this.GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(WaitAndDestroy());
        if (Options.getSfx())
        {
            AudioSource.PlayClipAtPoint(destroyAudio, Vector2.zero);
        }

        // Each scene pair has its own multiplier: 120, 240, 360 or 480 times the rate. In any
        // other scene nothing is credited and no popup appears, though the press animation still
        // plays.
        if (Application.loadedLevelName == "Planet" || (Application.loadedLevelName == "CometSwarn"))
        {

            // A zero rate falls back to a flat amount equal to the multiplier, here +120.
            if (data.directGetCurrentRPSWithoutBoost() == 0)
            {
                click.resurces += 120 / tiedTo;
                values.text = "+" + (120f / tiedTo).ToString("n0");
            }
            else
            {
                // Example: a rate of 50 adds 6000, and the n0 format shows the label with digit
                // grouping.
                click.resurces += data.directGetCurrentRPSWithoutBoost() * 120 / tiedTo;
                values.text = "+" + (((double)data.directGetCurrentRPSWithoutBoost() * 120d) / tiedTo).ToString("n0");
            }

            // Puts the label and burst two units ahead of the meteor: right or left for horizontal
            // movers by velocity sign, below for falling ones.
            if (movingX)
            {
                if (GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    // values.text was written above, so the spawned copy carries the new amount.
                    Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
                }
                else
                {
                    Instantiate(values, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                }
            }

            else
            {
                Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
            }
        }

        if (Application.loadedLevelName == "Planet2" || (Application.loadedLevelName == "CometSwarn2"))
        {

            if (data.directGetCurrentRPS() == 0)
            {
                click.resurces += 240 / tiedTo;
                values.text = "+" + (240f / tiedTo).ToString("n0");
            }
            else
            {
                // Example: a rate of 50 adds 12000 here.
                click.resurces += data.directGetCurrentRPSWithoutBoost() * 240 / tiedTo;
                values.text = "+" + (((double)data.directGetCurrentRPSWithoutBoost() * 240d) / tiedTo).ToString("n0");
            }

            if (movingX)
            {
                if (GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
                }
                else
                {
                    Instantiate(values, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                }
            }

            else
            {
                Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
            }
        }

        if (Application.loadedLevelName == "Planet3" || (Application.loadedLevelName == "CometSwarn3"))
        {

            if (data.directGetCurrentRPSWithoutBoost() == 0)
            {
                click.resurces += 360 / tiedTo;
                values.text = "+" + (360f / tiedTo).ToString("n0");
            }
            else
            {
                click.resurces += data.directGetCurrentRPSWithoutBoost() * 360 / tiedTo;
                values.text = "+" + (((double)data.directGetCurrentRPSWithoutBoost() * 360d) / tiedTo).ToString("n0");
            }

            if (movingX)
            {
                if (GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
                }
                else
                {
                    Instantiate(values, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                }
            }

            else
            {
                Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
            }
        }

        if (Application.loadedLevelName == "Planet4" || (Application.loadedLevelName == "CometSwarn4"))
        {

            if (data.getCurrentRPS() == 0)
            {
                click.resurces += 480 / tiedTo;
                values.text = "+" + (480f / tiedTo).ToString("n0");
            }
            else
            {
                click.resurces += data.directGetCurrentRPSWithoutBoost() * 480 / tiedTo;
                // Unlike the other scenes, F0 applies no digit grouping, so a rate of 50 shows
                // +24000.
                values.text = "+" + (((double)data.directGetCurrentRPSWithoutBoost() * 480d) / tiedTo).ToString("F0");
            }

            if (movingX)
            {
                if (GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
                }
                else
                {
                    Instantiate(values, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(-2, 0, -2), transform.rotation);
                }
            }

            else
            {
                Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
            }
        }
        // The press animation plays while WaitAndDestroy keeps the object alive for 0.4 seconds.
        anim.SetBool("IsPressed", true);

    }


    /// <summary>
    /// Started on click; clears the press flag just before the object is destroyed.
    /// </summary>
    public IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(.4f);
        anim.SetBool("IsPressed", false);
        Destroy(gameObject);
    }

    #endregion meteorClicked functions

    #region massive delete functions

    /// <summary>
    /// Target of the Invoke in Start.
    /// </summary>
    public void DestroyNotClicked()
    {
        Destroy(gameObject);
    }

    #endregion massive delete functions


}


 
/// <summary>
/// Golden variant: always falls straight down and sets no expiry timer of its own.
/// </summary>
public class MeteorsBehaviorGolden : MonoBehaviour
{

    public float yMoveSpeed;
    Click click;
    public AudioClip destroyAudio;
    public TextMesh values;
    public ParticleSystem rupees;
    private GameData data;
    public Animator anim;


    // Use this for initialization
    void Start()
    {

        int lowerValue = 6;
        int upperValue = 18;
        int averageValue = (lowerValue + upperValue) / 2;

        yMoveSpeed = Random.Range(lowerValue, upperValue);
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = (int)yMoveSpeed;

        float scale = yMoveSpeed / averageValue - 1;
        transform.localScale += new Vector3(scale, scale, scale);

        click = FindObjectOfType<Click>();

        data = GameObject.Find("GameData").GetComponent<GameData>();

    }

    void Update()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, -yMoveSpeed);
    }

    void OnMouseDown()
    {
        this.GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(WaitAndDestroy());
        if (Options.getSfx())
        {
            AudioSource.PlayClipAtPoint(destroyAudio, Vector2.zero);
        }

        // Pays 360 times the rate with no flat fallback, so a zero rate credits +0. A rate of 50
        // gives +18000.
        click.resurces += data.getCurrentRPS() * 360;
        values.text = "+" + (((double)data.getCurrentRPS() * 360d)).ToString("F0");

        Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
        Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);

        anim.SetBool("IsPressed", true);
    }


    public IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(.4f);
        anim.SetBool("IsPressed", false);
        Destroy(gameObject);
    }

}


 
/// <summary>
/// Orange variant: Start sets no random speed, scale or expiry, so the serialized speed fields
/// decide its motion.
/// </summary>
public class MeteorsBehaviorOrange : MonoBehaviour
{

    #region variables

    public float xMoveSpeed;
    public float yMoveSpeed;
    public Click click;
    public Animator anim;
    public bool movingX;
    public TextMesh values;
    public Transform position;
    public ParticleSystem rupees;
    public AudioClip destroyAudio;
    const string resourceTag = "Resources";
    const string resetNumbers = "ResetNumbers";
    private GameData data;

    #endregion variables

    #region Start functions

    // Use this for initialization
    void Start()
    {
        data = GameObject.Find("GameData").GetComponent<GameData>();

        click = FindObjectOfType<Click>();
       
    }

    #endregion Start functions

    #region Update functions
    void Update()
    {
        if (movingX)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(xMoveSpeed, 0);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, -yMoveSpeed);
        }

    }

    #endregion Update functions

    #region meteorClicked functions

    void OnMouseDown()
    {
        this.GetComponent<BoxCollider2D>().enabled = false;
        if (Options.getSfx())
        {

            AudioSource.PlayClipAtPoint(destroyAudio, Vector2.zero);
        }

        // Flat 600 when the rate is zero, otherwise 120 times the rate; for example, a rate of 50
        // gives +6000.
        if (data.getCurrentRPS() == 0)
        {
            click.resurces += 600;
            values.text = "+" + 600f;

            // Writes the new total through SaveManager immediately.
            SaveManager.sm.SetSaveResources(click.resurces);
        }
        else
        {

            click.resurces += data.getCurrentRPS() * 120;
            values.text = "+" + (((double)data.getCurrentRPS() * 120d)).ToString("F0");

            SaveManager.sm.SetSaveResources(click.resurces);
        }

        // Horizontal movers always get the popup on the right, whatever their velocity sign.
        if (movingX)
        {
             
                Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
         
        }

        else
        {
            Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
            Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
        }

        // When ResetNumbers is 2, a second payout is added after the save call. It is a flat 360
        // or 120 times the rate, and it spawns a second label and burst.
        if (PlayerPrefs.GetInt(resetNumbers) == 2)
        {
            
            if (data.getCurrentRPS() == 0)
            {
                click.resurces += 360;
                values.text = "+" + 360f;
            }
            else
            {
                click.resurces += data.getCurrentRPS() * 120;
                values.text = "+" + (((double)data.getCurrentRPS() * 120d)).ToString("F0");
            }

            if (movingX)
            {
    
                    Instantiate(values, transform.position + new Vector3(2, 0, -2), transform.rotation);
                    Instantiate(rupees, transform.position + new Vector3(2, 0, -2), transform.rotation);
         
            }

            else
            {
                Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
                Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);
            }
        }

        anim.SetBool("IsPressed", true);

        // Destruction is scheduled only after all payouts and the press flag are set.
        StartCoroutine(WaitAndDestroy());
    }


    public IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(.4f);
        anim.SetBool("IsPressed", false);
        Destroy(gameObject);
    }
    #endregion meteorClicked functions

}



 
/// <summary>
/// Red variant: same motion and lifetime rules as the golden one, paying 240 times the rate.
/// </summary>
public class MeteorsBehaviorRed : MonoBehaviour
{

    public float yMoveSpeed;
    Click click;
    public AudioClip destroyAudio;
    public TextMesh values;
    public ParticleSystem rupees;
    private GameData data;
    public Animator anim;


    // Use this for initialization
    void Start()
    {

        int lowerValue = 6;
        int upperValue = 18;
        int averageValue = (lowerValue + upperValue) / 2;

        yMoveSpeed = Random.Range(lowerValue, upperValue);
        gameObject.GetComponent<SpriteRenderer>().sortingOrder = (int)yMoveSpeed;

        float scale = yMoveSpeed / averageValue - 1;
        transform.localScale += new Vector3(scale, scale, scale);

        click = FindObjectOfType<Click>();

        data = GameObject.Find("GameData").GetComponent<GameData>();

    }

    void Update()
    {
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, -yMoveSpeed);
    }

    void OnMouseDown()
    {
        this.GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(WaitAndDestroy());
        if (Options.getSfx())
        {
            AudioSource.PlayClipAtPoint(destroyAudio, Vector2.zero);
        }

        // Example: a rate of 50 gives +12000; a zero rate gives +0.
        click.resurces += data.getCurrentRPS() * 240;
        values.text = "+" + (((double)data.getCurrentRPS() * 240d)).ToString("F0");

        Instantiate(values, transform.position + new Vector3(0, -2, -2), transform.rotation);
        Instantiate(rupees, transform.position + new Vector3(0, -2, -2), transform.rotation);

        anim.SetBool("IsPressed", true);
    }


    public IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(.4f);
        anim.SetBool("IsPressed", false);
        Destroy(gameObject);
    }
}


 
/// <summary>
/// Triggers an alternate animation periodically. A period between 30 and 90 seconds is picked once
/// in Start and reused for every cycle.
/// </summary>
public class MonkeyMagic : MonoBehaviour {

    public Animator anim;

    float startAnim;
    float starterAnim;


    private void Start()
    {

        starterAnim = Random.Range(30f, 90f);
        startAnim = starterAnim;
    }

    // Update is called once per frame
    void Update () {
        startAnim -= Time.deltaTime;
        // Held false throughout the countdown, so the animator only sees true at each zero
        // crossing.
        if (startAnim >= 0)
        {
            anim.SetBool("StartAnim2", false);
        }

        // On reaching zero the flag is raised and the timer restarts. The next frame has positive
        // time again and clears it, so the flag stays true for about one frame per cycle; a 45 s
        // period fires at 45, 90 and 135 s.
        if (startAnim <= 0)
        {
            anim.SetBool("StartAnim2", true);
            startAnim = starterAnim;
        }


    }

}
