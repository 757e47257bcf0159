/*
 * Shows a full-height interstitial image, hides the small banner while it is up, and reveals the
 * close button after a realtime delay. ini must run before Start, because Start reads the sprite
 * that ini stores. Destroy brings the banner back through GlobalController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class interstitialBannerController : MonoBehaviour
{
    private Sprite texture;
    private  string url;
    [SerializeField]
    private int waitShowCloseBtn;

    private Vector2 poscloseBtn;
    private Vector2 interstitial;
    private bool _show = false;
    private Rect rect;
    private bool needShowSmallBanner;

    [SerializeField]
    private GameObject closeBtn;

    private bool soundsOn;
    private bool bannerShow;

    [SerializeField]private Image image;

    public void Start()
    {
        image.sprite = texture; 
        image.SetNativeSize();
        var banner = GameObject.FindGameObjectWithTag("banner");
        if(banner != null)
          {
            bannerShow = banner.GetComponent<bannerController>().isShow();
            banner.GetComponent<bannerController>().show(false);  
          }
          
          // Scales by screen height: a 500-pixel-tall sprite on a 1000-pixel screen gives 2, which
          // doubles both the image width and the close button size.
          float _scaleH = Screen.height/ texture.rect.height;
          image.rectTransform.sizeDelta= new Vector2(texture.rect.width*_scaleH, Screen.height);
          Sprite spr = closeBtn.GetComponent<Image>().sprite;
          closeBtn.GetComponent<RectTransform>().sizeDelta = spr.rect.size*_scaleH;
    }

    public void ini(Sprite texture, string url)
    {
        if (texture != null)
        {
            this.texture = texture;
            this.url = url;
            GlobalController.current.HideBanner();
            StartCoroutine(wait(new System.Action(showCloseBtn)));
        }

        
    }

		void showCloseBtn(){
      closeBtn.SetActive(true);
    }

    private IEnumerator wait(System.Action callback)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still elapses while the game
        // is paused.
        yield return new WaitForSecondsRealtime(waitShowCloseBtn);
        Debug.LogError("waitPLay");
        if (callback != null)
            callback();
    }

    public void Destroy()
    {
        GlobalController.current.ShowBanner();
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Clicking the ad reveals the close button immediately, without waiting for the delay, then
    /// opens the url.
    /// </summary>
    public void click ( ) {
        showCloseBtn();
        Application.OpenURL(url);
    }

}
