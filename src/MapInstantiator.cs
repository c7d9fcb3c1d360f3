using UnityEngine;

/// <summary>
/// Marks a map object; id keys its saved progress.
/// </summary>
public class MapInstantiator : MonoBehaviour {

    public string id;
}
