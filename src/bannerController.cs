/*
 * Draws a banner texture with immediate-mode GUI and opens its url when tapped. The position is
 * computed from the RectTransform and the canvas reference resolution. ini stores the texture and
 * url and turns the banner on only when both are present; show and isShow let other code hide it
 * temporarily.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class bannerController : MonoBehaviour
{
    [SerializeField]
    private Sprite img;
    private Texture2D texture;
    private string url;
    public Action onClick;
    private bool showBanner = false;


    [SerializeField]
    private Vector2 pos;
    [SerializeField]
    private Rect rect;
    [SerializeField]
    private float xScale;
    [SerializeField]
    private float yScale;
    void Start()
    {
    }

    public bool isShow()
    {
        return showBanner;
    }

    public void show(bool val)
    {
        showBanner = val;
    }

    public void destroy()
    {
        Destroy(this.gameObject);
    }

    public void ini(Texture2D sprite, string url)
    {
        this.url = url;
        texture = sprite;
        if (sprite != null && !String.IsNullOrEmpty(url))
        {
            RectTransform trans = transform.gameObject.transform.GetComponent<RectTransform>();
            CanvasScaler scaler = gameObject.GetComponentInParent<CanvasScaler>();
            // These factors convert reference units to screen pixels; for example, a 1080-wide
            // screen with a 720 reference width gives xScale 1.5.
            xScale = Screen.width / scaler.referenceResolution.x;
            yScale = Screen.height / scaler.referenceResolution.y;

            float scaleHeight = scaler.referenceResolution.y / Screen.height;
            float textWidth = trans.rect.width / scaleHeight;
            float textHeight = trans.rect.height * xScale;
            // Taking the smaller of the width and height ratios fits the texture inside the box
            // while keeping its aspect ratio.
            float _scale = Math.Min(textWidth / sprite.width, textHeight / sprite.height);

            // The x value centres the scaled texture on the horizontal centre of the anchored
            // rect.
            pos = new Vector2(
                        (Screen.width / xScale*trans.anchorMin.x + trans.anchoredPosition.x + trans.rect.width/2f) * xScale - sprite.width* _scale/2f,
                        (scaler.referenceResolution.y*trans.anchorMin.y + trans.anchoredPosition.y) * xScale
            );
            
           // The drawn rect takes only x from pos and places the banner at y 0, the top edge in
           // GUI coordinates.
           rect = new Rect(pos.x , 0,  sprite.width * _scale , sprite.height * _scale);
            show(true);
        }
    }

    public void click()
    {
        Application.OpenURL(url);
        if(onClick != null){
          onClick();
        }
    }
    /// <summary>
    /// An invisible GUI button covers the drawn texture, so a tap opens the url; this path does not
    /// invoke onClick, which only click() raises.
    /// </summary>
    void OnGUI()
    {
        if (texture != null && showBanner)
        {
            GUI.DrawTexture(rect, texture);
            if (GUI.Button(rect, string.Empty, string.Empty))
                Application.OpenURL(url);
        }
    }
}
