/*
 * Fetches promotional banner and interstitial images from a web service, then publishes them
 * through static properties that other code reads to show in-house ads. Start launches a download
 * coroutine. The coroutine parses the reply as a plist, turns its base64 images into textures and
 * sprites, stores the click-through URLs and sets the loaded flag. Images that ask for the banner
 * before it arrives are queued in a wait list and receive the sprite once the download finishes.
 * checkOurBanners retries only when nothing has loaded and no download is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEditor.iOS.Xcode;

public class kickstarterController : MonoBehaviour
{

    private Sprite dynamicBannerSprite;
    private string dynamicBannerURL;        
    private List<Image> waitList;

    private static kickstarterController _instance;
    private bool _isLoaded;

    private Coroutine kikStarterCorout;
   
    public static Texture2D ourBanner { get; private set; }

    public static string ourBanerUrl { get; private set; }

    public static Sprite ourInterstitial { get; private set; }

    public static string ourinterstitialUrl { get; private set; }

    public static kickstarterController instance()
    {
        return _instance;
    }
   
    // Use this for initialization
    void Start ()
	{
        _instance = this;
        waitList = new List<Image>();
        kikStarterCorout = StartCoroutine (GetDynamicBanner ());
	}

    public bool isLoaded()
    {
        return _isLoaded;
    }

    public void OpenKickStartetBanner()
    {
        var url = string.Empty;
        if (!string.IsNullOrEmpty(dynamicBannerURL))
        {
            url = dynamicBannerURL;
        }
        else
        {
            url = GlobalController.current.defaultUrlAnd;
        }
        Debug.LogError("url :"+dynamicBannerURL);
        Application.OpenURL(url);
        Debug.Log("Open KickStarterGameURL");
    }
    

    IEnumerator GetDynamicBanner() {
		// The platform is always sent as android; the language is eng unless the system language
		// is one of the three listed cases.
		string platform = "android";
		string lang = "eng";

		switch (Application.systemLanguage) {
			case SystemLanguage.Russian:
			case SystemLanguage.Ukrainian:
			case SystemLanguage.Belarusian:
				lang = "ru";
				break;
		}

		string url = string.Format ("http://api.banner-service.example/smartBanner/?game={0}&os={1}&type=multiple&lang={2}", Application.identifier, platform, lang);
        WWW www = new WWW (url);
		yield return www;

		// An empty body or the reply "no" ends the coroutine without setting the loaded flag, so a
		// later checkOurBanners call can retry.
		if (string.IsNullOrEmpty(www.text) || www.text == "no")
		{
			kikStarterCorout = null;
			yield break;
		}

        PlistDocument doc = new PlistDocument ();
		doc.ReadFromString(www.text);

        

		if (doc.root.values.ContainsKey ("ImageInterstitialFrequency")) {
			// The value is in minutes and is converted to seconds; for example, 3 becomes 180.
			GlobalController.current.delayBetweenInterstitialAd =
				doc.root.values ["ImageInterstitialFrequency"].AsInteger () * 60;
		}

		byte[] bytes = System.Convert.FromBase64String (doc.root.values ["image"].AsString());
        
        // LoadImage resizes the 0x0 texture to the image's real size, so the sprite rect below
        // uses the loaded width and height.
        Texture2D texture = new Texture2D (0, 0);
		texture.LoadImage (bytes);
        
        dynamicBannerSprite = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		dynamicBannerURL = doc.root.values ["actionUrl"].AsString ();
		// Entries whose Image has been destroyed compare equal to null in Unity and are skipped.
		foreach (Image image in waitList) {
			if (image != null) {
				image.overrideSprite = dynamicBannerSprite;
			}
		}

		if(doc.root.values.ContainsKey("imageSmall"))
		{
			bytes = System.Convert.FromBase64String (doc.root.values ["imageSmall"].AsString ());
			texture = new Texture2D (0, 0, TextureFormat.RGBA32, false);
			texture.wrapMode = TextureWrapMode.Clamp;
			texture.LoadImage (bytes);
			ourBanner = texture;

			if (doc.root.values.ContainsKey ("actionUrlSmall")) {
				ourBanerUrl = doc.root.values ["actionUrlSmall"].AsString ();
			}
		}

		if(doc.root.values.ContainsKey("imageInterstitial"))
		{
			bytes = System.Convert.FromBase64String (doc.root.values ["imageInterstitial"].AsString ());
			texture = new Texture2D (0, 0, TextureFormat.RGBA32, false);
			texture.LoadImage (bytes);
			ourInterstitial = Sprite.Create (texture, new Rect (0f, 0f, texture.width, texture.height), new Vector2 (0.5f, 0.5f));

			if (doc.root.values.ContainsKey ("actionUrlInterstitial")) {
				ourinterstitialUrl = doc.root.values ["actionUrlInterstitial"].AsString ();
			}
		}

		_isLoaded = true;
        kikStarterCorout = null;
	}

    public void setDynamicBanner(Image image)
    {
        if(dynamicBannerSprite != null)
        {
            image.overrideSprite = dynamicBannerSprite;            
        }
        else
        {
            waitList.Add(image);                        
            // The queued image is filled when the running or newly started download completes.
            if (!_isLoaded)
            {
                kikStarterCorout = StartCoroutine(GetDynamicBanner());
            }
        }
    }

    public void checkOurBanners()
    {
        if (!_isLoaded && kikStarterCorout == null)
        {
            kikStarterCorout = StartCoroutine(GetDynamicBanner());
        }
    }
}
