using UnityEngine;

/// <summary>
/// Debug overlay listing recorded crash reports with log and remove buttons.
/// </summary>
public class crashReport : MonoBehaviour
{
    /// <summary>
    /// OnGUI may run several times per frame; reports are re-read each pass, so removed ones vanish
    /// next pass.
    /// </summary>
    void OnGUI()
    {
        // First we ask for all recorded reports

        CrashReport[] reports = CrashReport.reports;

        GUILayout.Label("Crash reports:");

        // Now display a log button and a remove button for all reports

        foreach (CrashReport report in reports)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Crash: " + report.time);
            // GUILayout.Button returns true only on the click event.
            if (GUILayout.Button("Log"))
            {
                Debug.Log(report.text);
            }
            if (GUILayout.Button("Remove"))
            {
                report.Remove();
            }
            GUILayout.EndHorizontal();
        }
    }
}
