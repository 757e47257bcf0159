using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Unity Ads and AdMob with their ids (plain strings), and our interstitial prefab, on the
        /// persistent managers.
        /// </summary>
        private static void Ads(GameObject managers, GlobalController global)
        {
            unityAds unity = Add<unityAds>(managers);
            Set(unity, "androidId", "unityAdsGame");
            Set(global, "unityAds", unity);
            AdMob adMob = Add<AdMob>(managers);
            Set(adMob, "_Interestitial_Android_Id", "adMobInterstitial");
            Set(adMob, "_Banner_Android_Id", "adMobBanner");
            Set(global, "interstitialOurPref", Interstitial());
        }

        /// <summary>
        /// Our interstitial (interstitialBannerController): the picture, whose tap opens its link,
        /// and close, shown after waitShowCloseBtn seconds.
        /// </summary>
        private static interstitialBannerController Interstitial()
        {
            GameObject go = Host.Prefab(new GameObject("interstitial"));
            interstitialBannerController ad = Add<interstitialBannerController>(go);
            Image picture = Add<Image>(Make("picture", go));
            Add<Button>(picture.gameObject).onClick.AddPersistentListener(ad, "click");
            GameObject close = Prefabs.Press(go, "close", ad, "Destroy").gameObject;
            Add<Image>(close).sprite = Blank("closeAd");
            close.SetActive(false);
            Set(ad, "image", picture);
            Set(ad, "closeBtn", close);
            Set(ad, "waitShowCloseBtn", 3);
            return ad;
        }
    }
}
