/*
 * Sends gameplay, purchase and click events to two analytics backends: Unity Analytics custom
 * events, and a Google Analytics object reached through GlobalController.current. Start stores a
 * real-time stamp in a shared static field. StopAndSend reads that stamp, so it belongs after
 * Start; without Start it measures from time zero. The elapsed time is reported as one of three
 * buckets. Every method is static, so callers need no instance of the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class analyticController : MonoBehaviour
{
    private static float _time;
    public static void Start()
    {
        _time = Time.realtimeSinceStartup;
    }


    public static void StopAndSend(string nameScene)
    {
        // These are seconds since Start, and realtimeSinceStartup is not scaled by Time.timeScale.
        // For example, 45 seconds fails the first check and passes the second, so it logs value
        // 120 with label "30-120".
        float time = Time.realtimeSinceStartup - _time;
        if (time < 30)
        {
            GlobalController.current.googleAnalytics.LogTiming("timingSec", 30, "sec", "<30");
        }
        else
        if (time < 120)
        {
            GlobalController.current.googleAnalytics.LogTiming("timingSec", 120, "sec", "30-120");
        }
        else
        {
            GlobalController.current.googleAnalytics.LogTiming("timingSec", 999, "sec", ">120");
        }
        // Sends the queued hits, including the timing just logged, right away.
        GlobalController.current.googleAnalytics.DispatchHits();
    }

    public static void win(string lvl)
    {
        Dictionary<string, object> d = new Dictionary<string, object>
        {
            { "win", lvl}

        };
        Analytics.CustomEvent("gamePlay", d);
        GlobalController.current.googleAnalytics.LogEvent("gamePlay", "win", lvl, 0);
    }
    public static void leavLvl(string nameLvlv, int counthouse, int allHouse)
    {
        Dictionary<string, object> d = new Dictionary<string, object>
        {
            { "nameLvl", nameLvlv},
            { "allHouse:" , allHouse },
            { "BuildHouse:" , counthouse }

        };
        Analytics.CustomEvent("LeavLvl", d);
        // The Google event carries all three values in one formatted label, for example
        // "nameLvl:forest allHouse:10, BuildHouse:4:".
        GlobalController.current.googleAnalytics.LogEvent("gamePlay", "leavLvl", string.Format("nameLvl:{0} allHouse:{1}, BuildHouse:{2}:"
            , nameLvlv, allHouse, counthouse), 0);
    }

    public static void buyPremium()
    {
        Analytics.CustomEvent("buyPremium");
        GlobalController.current.googleAnalytics.LogEvent("purchase", "buy", "Premium", 0);
    }
    public static void share(string text = "")
    {
        Analytics.CustomEvent("share");
        GlobalController.current.googleAnalytics.LogEvent("share", "share", "share:" + text, 0);
    }

    public static void kickStarterClick(string text = "")
    {
        Analytics.CustomEvent("kickStarterClick");
        GlobalController.current.googleAnalytics.LogEvent("Click", "kickStarter", "click" + text, 0);
    }

    public static void MoreGame(string text = "")
    {
        Analytics.CustomEvent("moregame");
        GlobalController.current.googleAnalytics.LogEvent("Click", "moregame", "click" + text, 0);
    }

    public static void buyItem(string lvlName, string count)
    {
        Dictionary<string, object> d = new Dictionary<string, object>
        {
            { "lvlName", lvlName},
            { "count:" , count }

        };
        Analytics.CustomEvent("buyItem", d);
        GlobalController.current.googleAnalytics.LogEvent("purchase", "buyItem", string.Format("at lvl:{0} count{1}", lvlName, count), 0);
    }

}
