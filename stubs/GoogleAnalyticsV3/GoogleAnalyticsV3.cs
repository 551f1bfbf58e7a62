// Stand-in for the Google Analytics v3 plug-in: a component that logs the screens it is told of,
// sending nothing.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Debug.Log("GoogleAnalyticsV3: screen " + title);
    }
}
