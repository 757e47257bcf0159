// Stand-in for Unity Analytics: logs each event.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string data = string.Empty;
            if (eventData != null)
                data = " {" + string.Join(", ", eventData.Select(pair => pair.Key + ": " + pair.Value)) + "}";
            Debug.Log("Analytics.CustomEvent: " + customEventName + data);
        }
    }
}
