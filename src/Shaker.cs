using UnityEngine;

/// <summary>
/// Camera shake. shake() adds this to Camera.main on first use; it jitters the camera around its
/// rest position every frame until stop() puts it back.
/// </summary>
public class Shaker : MonoBehaviour {

    static Shaker current;
    float amount;
    Vector3 rest;

    public static void shake(float amount)
    {
        if (current == null)
        {
            current = Camera.main.GetComponent<Shaker>();
            if (current == null)
                current = Camera.main.gameObject.AddComponent<Shaker>();
        }
        if (current.amount == 0)
            current.rest = current.transform.position;
        current.amount = amount;
    }

    public static void stop()
    {
        if (current == null || current.amount == 0)
            return;
        current.amount = 0;
        current.transform.position = current.rest;
    }

    void Update()
    {
        if (amount > 0)
            transform.position = rest + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
    }
}
