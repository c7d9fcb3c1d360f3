/*
 * A numbered probe whose bought flag, level, id and countdown persist in PlayerPrefs under keys
 * built from number or id. DontDestroyOnLoad keeps it across scene loads. Start disables the probe
 * unless it is bought and sets READY or BUSY from the stored timer. Update rereads the timer about
 * every 0.1 seconds, first subtracting 1 when GameData.shipVelocized is set. setId assigns a new
 * id and marks it BUSY; resetProbe reruns Start.
 */
using UnityEngine;

public class Probe : MonoBehaviour {

    public int number;
    public float timer;
    public string id;
    public float level;
    private const string countString = "countString";
    private const string upgradeUnlockerString = "upgradeUnlockerString";
    public string status;

    private float timeoutCheck;

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void Start () {
        timeoutCheck = 0;
        // An unset flag reads 0, so an unbought probe is disabled and its Update stops running.
        if (PlayerPrefs.GetInt("probe" + number + "bought") == 0)
            this.enabled = false;

        level = PlayerPrefs.GetFloat(countString + number);

        id = PlayerPrefs.GetString("probe" + number + "id");
        if (GameObject.Find("GameData").GetComponent<GameData>().shipVelocized)
        {
            // With the speed-up flag, each Start resets the stored timer to 30. It then drops by 1
            // per tick, so it reaches 0 after 30 ticks of at least 0.1 seconds each.
            PlayerPrefs.SetFloat(id + "time", 30f);
            timer = PlayerPrefs.GetFloat(id + "time");
        }
        else
        {
            timer = PlayerPrefs.GetFloat(id + "time");
        }

        if(timer <= 0)
        {
            status = "READY";
        }
        else
        {
            status = "BUSY";
        }
        if (GameObject.Find("GameData").GetComponent<GameData>().godMode)
        {
        }

    }

	void Update () {
        // The ticks depend on frame time: a tick fires once the accumulated time passes 0.1, and
        // any excess beyond that is discarded.
        timeoutCheck += Time.deltaTime;
        if (timeoutCheck > 0.1f)
        {
            if (GameObject.Find("GameData").GetComponent<GameData>().shipVelocized)
            {
                PlayerPrefs.SetFloat(id + "time", PlayerPrefs.GetFloat(id + "time") - 1);
                timer = PlayerPrefs.GetFloat(id + "time");
            }
            else
            {
                timer = PlayerPrefs.GetFloat(id + "time");
            }
            timeoutCheck = 0;

            // Update only ever moves status to READY; BUSY comes from Start or setId.
            if (timer <= 0)
            {
                status = "READY";
            }
        }
        // A GameObject named GameData with a GameData component must exist, because it is looked
        // up every frame.
        if (GameObject.Find("GameData").GetComponent<GameData>().godMode)
        {
            status = "READY";
        }
    }

    /// <summary>
    /// Rereads the level after a purchase in the rocket menu. A bought probe is enabled at once, and
    /// the first one moves the map tutorial from the rocket buttons (step 1) to the close arrows (2).
    /// </summary>
    public void updateValues()
    {
        level = PlayerPrefs.GetFloat(countString + number);
        if (PlayerPrefs.GetInt("probe" + number + "bought") != 0)
        {
            this.enabled = true;
            if (PlayerPrefs.GetInt(upgradeUnlockerString) == 1)
                PlayerPrefs.SetInt(upgradeUnlockerString, 2);
        }
    }

    public float getLevel()
    {
        return level;
    }

    public void increaseLevel()
    {
        level = level + 1;
        // The level is stored as a float under countString plus the probe number.
        PlayerPrefs.SetFloat(countString + number, level);
    }

    public void setId(string i)
    {
        id = i;
        PlayerPrefs.SetString("probe" + number +"id" , id);
        status = "BUSY";
    }
    public string getId()
    {
        return id;
    }

    public string getStatus()
    {
        return status;
    }
    public int getNumber()
    {
        return number;
    }
    public void resetProbe()
    {
        Start();
    }
}
