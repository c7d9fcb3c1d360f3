/*
 * Shows a purchase cost and, when the player can afford it, resets the shared resource total and
 * moves to the next reset stage. A PlayerPrefs counter under ResetNumbers picks the starting
 * amount and is advanced before LoadingScreen2 is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlackHoleBehavior : MonoBehaviour
{

    const string resetNumbers = "ResetNumbers";
    public float cost;
    public Click click;
    public Text costText;
    // Use this for initialization
    void Start()
    {
        // The "n0" format rounds to a whole number and adds group separators, so 1500000 shows as
        // "1,500,000" under an English culture.
        this.costText.text = string.Empty + ((double)this.cost).ToString("n0");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DeleteAndGo()
    {
        if (this.click.resurces >= (decimal)this.cost)
        {
            // Only counter values 0, 2 and 4 act: 0 and 2 restart at 2000 and 4 at 4000, each
            // storing the next odd value; any other value does nothing even when the cost is met.
            switch (PlayerPrefs.GetInt(resetNumbers))
            {
                case 0:
                    this.click.resurces = 2000;
                    PlayerPrefs.SetInt(resetNumbers, 1);
                    Application.LoadLevel("LoadingScreen2");
                    break;
                case 2:
                    this.click.resurces = 2000;
                    PlayerPrefs.SetInt(resetNumbers, 3);
                    Application.LoadLevel("LoadingScreen2");
                    break;
                case 4:
                    this.click.resurces = 4000;
                    PlayerPrefs.SetInt(resetNumbers, 5);
                    Application.LoadLevel("LoadingScreen2");
                    break;

            }
        }
    }

}
