/*
 * Wraps Unity Ads: on Start it initialises with the Android id in test mode. It shows the default
 * ad when one is ready and raises the adNotShow, adShow and adClose callbacks around it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

[Serializable]
public class unityAds: MonoBehaviour
{
    [SerializeField]
    private string androidId;
    [SerializeField]
    private string IOSId;

    public Action adNotShow;
    public Action adShow;
    public Action adClose;

      void Start()
    {
        ini();
    }

    private void ini()
    {
        Advertisement.Initialize(androidId, true);
    }

    /// <summary>
    /// show defaul Ad
    /// </summary>
    /// <returns></returns>
    public bool ShowDefaultAd()
    {
        // Returns false after adNotShow when no ad is ready. Otherwise adShow fires before Show,
        // and true is returned before the ad has finished.
        if (!Advertisement.IsReady())
        {
           if(adNotShow != null){
             adNotShow();
           }
            return false;
        }
        if(adShow != null){
          adShow();
        }
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(options);
        return true;
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
              
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
               
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        // Every result, including Failed, reaches ini and adClose, so callers get adClose whether
        // or not the ad was watched to the end.
        ini();
        if(adClose != null){
          adClose();
        }
        
    }
}
