using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GlobalController : MonoBehaviour {

	public static GlobalController current;

	private bool _isAdActive;

    private const string _NoAdName= "NoAd";

    private float lastShow;

    //google analitic stuff
    public GoogleAnalyticsV4 googleAnalytics;
     
    public const string premiumSKU = "premium";

    public int delayBetweenInterstitialAd = 180;
    [SerializeField]
    interstitialBannerController interstitialOurPref;
    [SerializeField]
    private unityAds unityAds;

    [SerializeField]
    private int delayAdsFirst = 360;
    [SerializeField]
    private int delayOneDay = 1440;

    private string firstRunData = "firstStartData";
	public struct product
	{
		public const string medium = "medium";
        public const string hard = "hard";
    }
    //***************links start**********
    public string androidGameLink = "https://play.google.com/store/apps/details?id=by.cyrarel.HalloweenRaccoon";
    public string iOSGameLink = "https://itunes.apple.com/us/app/halloween-raccoon/id1188209886";

    public string defaultUrlAnd = "https://play.google.com/store/apps/details?id=by.cyrarel.Constructor";
    public string defaultUrlIOS = "https://itunes.apple.com/us/app/little-architect-2/id1204363477";
    //****************
    void OnApplicationFocus( bool hasFocus ){
        Application.targetFrameRate = 60;//return target
    }

    void OnApplicationPause( bool pauseStatus ){
        Application.targetFrameRate = 30;
    }

    private int chengeDelayTime()
    {
        if (!PlayerPrefs.HasKey(firstRunData))
        {
            PlayerPrefs.SetString(firstRunData, DateTime.Now.ToString());
        }

        DateTime firstRun = Convert.ToDateTime(PlayerPrefs.GetString(firstRunData));

        TimeSpan delay = new TimeSpan(delayAdsFirst*TimeSpan.TicksPerSecond);
        TimeSpan newTime = DateTime.Now - firstRun;
        
        if (newTime < delay)
        {            
            return -1;
        }

        if (newTime < new TimeSpan(delayOneDay * TimeSpan.TicksPerMinute))
        {
            return delayBetweenInterstitialAd*2;
        }
        else
        {
            return delayBetweenInterstitialAd;
        }       
    }

    public bool isPremium()
    {
        return PlayerPrefs.HasKey(GlobalController.premiumSKU) && (PlayerPrefs.GetInt(GlobalController.premiumSKU) > 0);
    }

	public void Awake(){
        current = this;
		GameObject.DontDestroyOnLoad (this); //notDestroy on load new level
        SetApplicationQuality();
        _isAdActive = false;
	}

	//When we start game
	public void Start(){
        lastShow = Time.realtimeSinceStartup;
        PlayerPrefs.SetInt("hard", 1);

        PlayerPrefs.SetInt("medium", 1);

        PurchaseHandler.current.RestorePurchases();

		PurchaseHandler.current.AddOnPurchaseOk((string x) => {
			
			if (!PlayerPrefs.HasKey (x)) {
				GameController.instance ().gameProgress.addNeedAnimDiff (x);
				PlayerPrefs.SetInt (x, 1);
			}
        });        
	}

    public void BuyPemiumSKU()
    {        
        PurchaseHandler.current.Purchase(premiumSKU);
    }

    public void RestorePurchase()
    {
        PurchaseHandler.current.RestorePurchases();
    }

    public void CheckPurchase(string purchaseName)
    {
        Debug.LogError(string.Empty);

        OffAd();

        switch (purchaseName)
        {
            case premiumSKU:

                if (!PlayerPrefs.HasKey(GlobalController.product.medium))
                {                 
                    GameController.instance().gameProgress.setUnlockDiff(GlobalController.product.medium);
                    GameController.instance().gameProgress.addNeedAnimDiff(GlobalController.product.medium);
                }
				if (!PlayerPrefs.HasKey(GlobalController.product.hard))
				{
					GameController.instance().gameProgress.setUnlockDiff(GlobalController.product.hard);
					GameController.instance().gameProgress.addNeedAnimDiff(GlobalController.product.hard);
				}
                
                PlayerPrefs.SetInt(premiumSKU, 1);
                break;

            

            case GlobalController.product.medium:

                if (!PlayerPrefs.HasKey(GlobalController.product.medium))
                {                    
                    GameController.instance().gameProgress.setUnlockDiff(GlobalController.product.medium);
                    GameController.instance().gameProgress.addNeedAnimDiff(GlobalController.product.medium);
                }
                PlayerPrefs.SetInt(GlobalController.product.medium, 1);
                break;

            case GlobalController.product.hard:
                if (!PlayerPrefs.HasKey(GlobalController.product.hard))
                {                    
                    GameController.instance().gameProgress.setUnlockDiff(GlobalController.product.hard);
                    GameController.instance().gameProgress.addNeedAnimDiff(GlobalController.product.hard);
                }
                PlayerPrefs.SetInt(GlobalController.product.hard, 1);
                break;
        }

        googleAnalytics.LogEvent("Purchases", "Succeded", purchaseName, 0);

    }

    //For Off all that need
    private void OffAd()
    {
        if (_isAdActive)
        {
            PlayerPrefs.SetInt(_NoAdName, 1);
            HideBanner();
            _isAdActive = false;
        }
    }

	void OnDestroy(){
	}

    void SetApplicationQuality()
    {
        var minSide = (Screen.width > Screen.height) ? Screen.height : Screen.width;
        
        if (minSide <= 800)
            QualitySettings.SetQualityLevel(0);

        Application.targetFrameRate = 60;
    }

    public void ShowInterstitial()
    {
        if (PlayerPrefs.HasKey(_NoAdName))
        {
            return;
        }
        int delay = chengeDelayTime();
        if (delay == -1 || Time.realtimeSinceStartup - lastShow < delay)
        {
            return;
        }
        lastShow = Time.realtimeSinceStartup;
        _isAdActive = true;
        if (kickstarterController.ourInterstitial != null)
        {
            showOurInterstitial();
        }
        else if (!unityAds.ShowDefaultAd())
        {
            AdMob.ShowInterstitial();
        }
    }

    public void HideBanner()
    {
        hideOurBanner();
        AdMob.HideBanner();
    }	

    public void ShowBanner()
    {
        if (PlayerPrefs.HasKey(_NoAdName))
        {
            return;
        }
        _isAdActive = true;
        if (kickstarterController.ourBanner != null)
        {
            showOurBanner();
        }
        else
        {
            AdMob.ShowBanner();
        }
    }

	public void RateGame(){
#if UNITY_IOS
        Application.OpenURL(iOSGameLink);
#else
        Application.OpenURL(androidGameLink);
#endif
    }

    public void showOurInterstitial()
    {
        Instantiate(interstitialOurPref, GetComponentInChildren<Canvas>().transform)
            .ini(kickstarterController.ourInterstitial, kickstarterController.ourinterstitialUrl);
    }

    public bool checkValidPurchase()
    {
        bool flag = Application.internetReachability != NetworkReachability.NotReachable
                    && PurchaseHandler.current.checkValidCost(product.hard, product.medium, premiumSKU);

        if (!flag)
        {
            PurchaseHandler.current.InitializePurchasing();
        }

        return flag;
    }

    private void hideOurBanner()
    {
        GameObject.FindGameObjectWithTag("banner").GetComponent<bannerController>().show(false);
    }

    public void showOurBanner(){
        GameObject.FindGameObjectWithTag("banner").GetComponent<bannerController>().ini(kickstarterController.ourBanner, kickstarterController.ourBanerUrl);
    }
}
