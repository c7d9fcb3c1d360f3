/*
 * A floating reward text that rises 60 units per second, scaled by the physics step, and is
 * destroyed 3 seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourcesWinScript : MonoBehaviour
{
    float yVelocity;
    Text colorText;

    void Start()
    {
        transform.localScale = new Vector3(1, 1, 1);
        yVelocity = 60.0f;
        colorText = transform.GetComponent<Text>();
        Destroy(gameObject, 3.0f);
    }

    void FixedUpdate()
    {
        gameObject.transform.localPosition = gameObject.transform.localPosition + new Vector3(0, yVelocity, 0) * Time.fixedDeltaTime;

    }

    /// <summary>
    /// Each call lowers alpha by 0.005, so full opacity takes about 200 calls to vanish. At zero it
    /// cancels its own repeating invoke.
    /// </summary>
    void AnimationTextFadeIn()
    {
        if (colorText.color.a > 0.0f)
        {
            float alpha = colorText.color.a - 0.005f;
            colorText.color = new Color(colorText.color.r, colorText.color.g, colorText.color.b, alpha);
        }
        else
        {
            CancelInvoke("AnimationTextFadeIn");
        }

    }
}
