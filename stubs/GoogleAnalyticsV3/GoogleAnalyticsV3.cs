// Stand-in for the Google Analytics v3 plug-in: a component that logs the screens it is told of
// and keeps the last one, sending nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    /// <summary>
    /// The screen name last given to LogScreen, or null.
    /// </summary>
    public string LastScreen { get; private set; }

    public void LogScreen(string title)
    {
        LastScreen = title;
        Debug.Log("GoogleAnalyticsV3: screen " + title);
    }
}
