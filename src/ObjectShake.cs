using UnityEngine;

/// <summary>
/// Shakes this object: Shake(intensity, decay) jitters it, the intensity falling by decay each
/// frame, then it rests at its original position.
/// </summary>
public class ObjectShake : MonoBehaviour {

    Vector3 origin;
    float intensity;
    float decay;

    public void Shake(float intensity, float decay)
    {
        if (this.intensity <= 0)
            origin = transform.localPosition;
        this.intensity = intensity;
        this.decay = decay;
    }

    void Update()
    {
        if (intensity <= 0)
            return;
        intensity -= decay;
        if (intensity > 0)
            transform.localPosition = origin + new Vector3(Random.Range(-intensity, intensity), Random.Range(-intensity, intensity), 0);
        else
            transform.localPosition = origin;
    }
}
