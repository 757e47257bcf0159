/*
 * Wraps the Google Mobile Ads banner and interstitial behind static methods, so other code can
 * show ads without holding a reference to this component. Start copies the ad unit IDs into static
 * fields and requests both ads. The banner is loaded hidden and is shown only after its load event
 * sets the loaded flag. Every interstitial show attempt also requests the next ad, reusing one
 * static InterstitialAd. The static show and hide methods need Start to have run first, because
 * they use the ad objects it creates.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class AdMob : MonoBehaviour
{
    private static InterstitialAd _interstitial;
    private static BannerView _bannerView;

    [SerializeField]
    private string _Interestitial_Android_Id;
    [SerializeField]
    private string _Interestitial_iOS_Id;
    [SerializeField]
    private string _Banner_Android_Id;
    [SerializeField]
    private string _Banner_iOS_Id;
    [SerializeField]
    private AdPosition _bannerPosition = AdPosition.Top;
    private static string _InterestitialId;    
    private static string _BannerId;

    /// <summary>
    /// Set only by the banner's load callbacks; ShowBanner checks it, so a banner that has not
    /// loaded, or failed to load, is not shown.
    /// </summary>
    private static bool isBannerLoaded;

    private void Start()
    {
        _InterestitialId = _Interestitial_Android_Id;
        _BannerId = _Banner_Android_Id;

        //Load Banner and Interstitial to over divices
        RequestBanner();
        RequestInterstitial();
    }
    
    private void RequestBanner()
    {
        
        if (_bannerView == null)
        {
            _bannerView = new BannerView(_BannerId, AdSize.Banner, _bannerPosition);
            _bannerView.OnAdFailedToLoad += _bannerView_OnAdFailedToLoad;
            _bannerView.OnAdLoaded += _bannerView_OnAdLoaded;
        }

        AdRequest request = new AdRequest.Builder().
            Build();
        _bannerView.LoadAd(request);
        // Hidden right after the load request, so the banner appears only when ShowBanner is
        // called.
        HideBanner();
    }

    private void _bannerView_OnAdLoaded(object sender, System.EventArgs e)
    {
        isBannerLoaded = true;
    }

    private void _bannerView_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        isBannerLoaded = false;
    }

    private static void RequestInterstitial()
    {

        if (_interstitial == null)
        {
            _interstitial = new InterstitialAd(_InterestitialId);
        }

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().
            Build();
        _interstitial.LoadAd(request);
    }

    public static bool ShowInterstitial()
    {
        bool isShown = false;
        if (_interstitial.IsLoaded())
        {
            _interstitial.Show();
            isShown = true;
        }
        // Runs whether or not an ad was shown, so an unloaded ad gets another load request.
        RequestInterstitial();        
        
        return isShown;
    }   
    
    public static bool ShowBanner()
    {
        if (isBannerLoaded)
        {
            _bannerView.Show();
            return true;
        }

        return false;
    }

    public static void HideBanner()
    {
        _bannerView.Hide();        
    }
}
