/*
 * Flies a clickable UFO. It moves at constant horizontal speed toward x = 0 while bobbing on a
 * cosine, then swings horizontally too once past x = 0. Unclicked after timeBeforeDie seconds, it
 * is pushed away. A click or Escape stops it and pushes it off, and it destroys itself once its
 * countdown passes 3 seconds. A click also spawns packPref and hands it the shared AmazinCanvas.
 */
using UnityEngine;

public class UfoMovement : MonoBehaviour
{
    public float speedOffsetX;
    public float timeOffsetX;

    public float speedOffsetY;
    public float timeOffsetY;

    bool startSwinging;
    bool startingRight;

    float elapsedTimeX;
    float elapsedTimeY;

    public float timeBeforeDie;

    bool clicked;
    bool goingAway;

    float deathCountDown;

    public GameObject packPref;

    /// <summary>
    /// Shared by all UFOs, found and hidden once in Awake. GameObject.Find only returns active
    /// objects, so the static reference keeps it after hiding.
    /// </summary>
    static GameObject amazinCanvas;

    public bool play;
    public AudioClip audio;
    public AudioClip kaching;

    public bool escape;

    void Awake(){

        if(amazinCanvas == null){

            amazinCanvas = GameObject.Find("AmazinCanvas");

            if(amazinCanvas != null){

                amazinCanvas.SetActive(false);

            }
        }

        // An object tagged Monster already in the scene cancels this UFO.
        if(GameObject.FindGameObjectWithTag("Monster")){

            Destroy(this.gameObject);
        }
    }

    void Start () {

        // Integer Random.Range excludes the maximum, so dice is 0 to 99. Values 0 to 4 set TIE: a
        // 5 in 100 chance.
        int dice = Random.Range(0, 100);
        if (dice <= 4)
        {
            GetComponent<Animator>().SetBool("TIE", true);
        }

        if (play && Options.getSfx()) {

            GetComponent<AudioSource>().PlayOneShot(audio, .6f);
        }


        startSwinging = false;
        clicked = false;
        goingAway = false;
        elapsedTimeX = 0;
        elapsedTimeY = 0;

        deathCountDown = 0;        

        if(this.transform.position.x > 0){

            startingRight = true;
        }else{

            startingRight = false;
        }

    }//Start

    void Update () {

        if(!clicked && !goingAway){ 

            elapsedTimeY += Time.deltaTime;
            elapsedTimeX += Time.deltaTime;

            if(!startSwinging){

                if(startingRight){

                     // Vertical speed is speedOffsetY·cos(π·t/timeOffsetY). With timeOffsetY 2, it
                     // is full up at t 0, zero at t 1 and full down at t 2, so a cycle takes
                     // 2·timeOffsetY seconds.
                     GetComponent<Rigidbody2D>().velocity = new Vector2(-speedOffsetX, speedOffsetY * Mathf.Cos((elapsedTimeY/timeOffsetY) * 3.14159265358f));
                     if(this.transform.position.x < 0){

                        startSwinging = true;
                        // Resetting elapsedTimeX starts the horizontal swing at full speed in the
                        // same direction.
                        elapsedTimeX = 0;
                     }
                }else{

                     GetComponent<Rigidbody2D>().velocity = new Vector2(speedOffsetX, speedOffsetY * Mathf.Cos((elapsedTimeY/timeOffsetY) * 3.14159265358f));
                  }

                if(!startingRight && this.transform.position.x > 0){


                     startSwinging = true;
                     elapsedTimeX = 0;
                  }   

            }//if not startswing
            else{

                if(startingRight){

                     GetComponent<Rigidbody2D>().velocity = new Vector2(-speedOffsetX * Mathf.Cos((elapsedTimeX/timeOffsetX) * 3.14159265358f), speedOffsetY  * Mathf.Cos((elapsedTimeY/timeOffsetY) * 3.14159265358f));
                }else{

                     GetComponent<Rigidbody2D>().velocity = new Vector2(speedOffsetX * Mathf.Cos((elapsedTimeX/timeOffsetX) * 3.14159265358f), speedOffsetY  * Mathf.Cos((elapsedTimeY/timeOffsetY) * 3.14159265358f));                 
                }
            }//else

        }else{

            if(goingAway){

                GetComponent<Rigidbody2D>().AddForce(new Vector2(2, .3f));

                deathCountDown += Time.deltaTime;


            }


            // Destroys the UFO after more than 3 seconds of goingAway or clicked frames.
            if(deathCountDown > 3){

                Destroy(this.gameObject);
            }

            if(clicked){

                if(Options.getSfx() && !escape){

                    // Fades by 1 per 2.8 seconds, so a volume of 1 is silent after 2.8 s.
                    GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume - (Time.deltaTime/2.8f);
                }
                GetComponent<Rigidbody2D>().AddForce(new Vector2(2, .3f));

                deathCountDown += Time.deltaTime;
            }
        }

        // Once goingAway is set the flight branch stops, so elapsedTimeY stays 0 and this check
        // does not fire again.
        if(elapsedTimeY > timeBeforeDie && !clicked){

            goingAway = true;
            elapsedTimeY = 0;

        }

    }//Update

    void OnMouseDown(){

        if(!clicked){
		if (Options.getSfx()) {
		AudioSource.PlayClipAtPoint (kaching, Vector3.zero);
		}

            clicked = true;
            GetComponent<Animator>().SetBool("clicked", true);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            GameObject newPack = (GameObject)Instantiate(packPref, this.transform.position, Quaternion.identity);


            if(amazinCanvas == null){

                amazinCanvas = GameObject.Find("AmazinCanvas");
            }

            newPack.GetComponent<AmazinPack>().setCanvas(amazinCanvas);
        }
    }//Mousedown

    /// <summary>
    /// Leaves like a click but with no sound, animation or pack. Setting escape also skips the
    /// audio fade in Update.
    /// </summary>
    public void Escape(){

        if(!clicked){

            clicked = true;
            escape = true;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

    }

}
