using UnityEngine;
using UnityEngine.UI;

public class shareWind : MonoBehaviour
{
  [SerializeField]
  private GameObject delWind;
  [SerializeField]
  private Text text;
  [SerializeField]
  private Text header;
  [SerializeField]
  private string pathToShareImgAndroid;

  [SerializeField]
  private string pathToShareImgIOS;

  string localizationShareKey; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

  /// <summary>
  /// The text is shown at once. The key is looked up only when share() runs, so setText must come
  /// first.
  /// </summary>
  public void setText(string val, string localizationShareKey) {
    text.text = val;
    this.localizationShareKey = localizationShareKey;
  }
  public void share() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    string pathImg = pathToShareImgAndroid;
#if UNITY_IOS
    pathImg = pathToShareImgIOS;
#endif

    NativeShare.Share(localizeObj.instance().getLanguage(localizationShareKey), pathImg,null, string.Empty);
    // The window is removed right after sharing starts. delWind is expected to be this window's
    // root.
    Destroy(delWind);
  }

  public void close() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    Destroy(delWind);
  }
  // Update is called once per frame
  void Update()
    {
        
    }
}
