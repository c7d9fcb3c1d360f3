/*
 * Opens panelToOpen when Escape is pressed; Quit ends the application and Close hides the panel
 * again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour {
    public GameObject panelToOpen;

    void Start()
    {

    }


    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            panelToOpen.SetActive(true);
        }
    }

    public void Quit() {
        Application.Quit();
    }

    public void Close() {
        panelToOpen.SetActive(false);
    }
}
