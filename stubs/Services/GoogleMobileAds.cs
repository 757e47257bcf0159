// Stand-in for the Google Mobile Ads (AdMob) plug-in: no ad ever loads; each call is logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("BannerView: new banner " + adUnitId + " at " + position);
        }

        /// <summary>
        /// No ad is ever available: the load always fails.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("BannerView.LoadAd: " + adUnitId);
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad available (stand-in)" });
        }

        public void Show()
        {
            Debug.Log("BannerView.Show: " + adUnitId);
        }

        public void Hide()
        {
            Debug.Log("BannerView.Hide: " + adUnitId);
        }
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
            Debug.Log("InterstitialAd: new interstitial " + adUnitId);
        }

        /// <summary>
        /// No ad is ever available: the load always fails.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Debug.Log("InterstitialAd.LoadAd: " + adUnitId);
            if (OnAdFailedToLoad != null)
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad available (stand-in)" });
        }

        public bool IsLoaded()
        {
            Debug.Log("InterstitialAd.IsLoaded: no ad is loaded");
            return false;
        }

        public void Show()
        {
            Debug.Log("InterstitialAd.Show: " + adUnitId);
        }
    }
}
