// Stand-in for Google Analytics (GoogleAnalyticsV3 plugin): screens are written to the host log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;
    void Awake() { instance = this; }
    public void LogScreen(string title) { Host.Log?.WriteLine("Analytics screen: " + title); }
}
