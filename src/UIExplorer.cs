using UnityEngine;
using UnityEngine.UI;

public class UIExplorer : MonoBehaviour
{
    public GameObject Activator;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Needs a collider to receive OnMouseDown. Deactivates the PlanetsActivator before showing
    /// Activator.
    /// </summary>
    private void OnMouseDown()
    {
        GameObject.Find("PlanetsCollector").GetComponent<PlanetsActivator>().deactivate();
        Activator.SetActive(true);
    }
}
