/*
 * Deactivates self every frame while the static debugging flag stays false, its starting value.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour {
    public GameObject self;

    void Start()
    {

    }

    void Update()
    {
        if (!debugging) {
            self.SetActive(false);
        }
    }

    static bool debugging = false;
}
