// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; each call is logged.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize: gameId " + gameId + ", testMode " + testMode);
        }

        public static bool IsReady()
        {
            Debug.Log("Advertisement.IsReady: no ad is ready");
            return false;
        }

        /// <summary>
        /// There is never an ad to show, so the result is always Failed.
        /// </summary>
        public static void Show(ShowOptions options)
        {
            Debug.Log("Advertisement.Show: no ad to show");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Failed);
        }
    }
}
