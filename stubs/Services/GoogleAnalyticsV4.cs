// Stand-in for the Google Analytics V4 plug-in: logs each hit it is asked to send.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalyticsV4.LogEvent: category " + eventCategory + ", action " + eventAction
            + ", label " + eventLabel + ", value " + value);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Debug.Log("GoogleAnalyticsV4.LogTiming: category " + timingCategory + ", interval " + timingInterval
            + ", name " + timingName + ", label " + timingLabel);
    }

    public void DispatchHits()
    {
        Debug.Log("GoogleAnalyticsV4.DispatchHits");
    }
}
