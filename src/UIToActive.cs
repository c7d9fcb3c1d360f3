/*
 * Shows one of two UI panels from a saved flag, UIChanger. A value of 0 or unset shows uI1 and
 * hides the thunder icon, and 1 shows uI2 with it. ActivePanel buys the switch for 2000 resources
 * and saves 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToActive : MonoBehaviour
{
    public GameObject uI1,uI2,thunderIcon;
    const string uichanger = "UIChanger";
    float cost;
    public Click click;

    void Start()
    {
        if(PlayerPrefs.GetInt(uichanger) == 0)
        {
            uI1.SetActive(true);
            thunderIcon.SetActive(false);
        }
        else
        {
            if (PlayerPrefs.GetInt(uichanger) == 1)
            {
                uI2.SetActive(true);
                thunderIcon.SetActive(true);
            }
        }
        cost = 2000;
    }
    void Update()
    {
        
    }
    public void ActivePanel()
    {
        // Exactly 2000 resources is enough and leaves 0; 1999 does nothing.
        if (click.resurces >= (decimal)cost)
        {
            click.resurces -= (decimal)cost;
            uI1.SetActive(false);
            uI2.SetActive(true);
            thunderIcon.SetActive(true);
            PlayerPrefs.SetInt(uichanger,1);
        }
    }
}
