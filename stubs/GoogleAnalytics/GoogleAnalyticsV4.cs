// Stand-in for the Google Analytics plugin's GoogleAnalyticsV4: screens and events are logged, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4
{
    private static readonly GoogleAnalyticsV4 _instance = new GoogleAnalyticsV4();

    public static GoogleAnalyticsV4 getInstance() { return _instance; }

    public void LogScreen(string title) { Debug.Log("GAv4 Screen " + title); }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("GAv4 Event " + category + " / " + action + " / " + label + " / " + value);
    }
}
