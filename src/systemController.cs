/*
 * A settings panel that toggles sound, shares, rates the game, and opens the shop or restores
 * purchases. Before the shop or restore, it checks GlobalController.checkValidPurchase and shows a
 * no-internet message if the check fails. Awake calls onOpen to sync the shop button, its title
 * term and the sound icon with PlayerPrefs and the sound mode, then hides the restore button.
 */
using UnityEngine;
using UnityEngine.UI;

public class systemController : MonoBehaviour
{
    [SerializeField]
    private GameObject purchaseWindPrefab;
    [SerializeField]
    private GameObject destroyWindow;
    [SerializeField]
    private Sprite soundOn;
    [SerializeField]
    private Sprite soundOff;
    [SerializeField]
    private Image soundTarget;
    [SerializeField]
    private GameObject calculatPrefab;

    [SerializeField]
    private messageOkWindow internetNotFound;

    [SerializeField]
    private Button purchaseBtn;
    [SerializeField]
    private Button _restorePurchase;

    [SerializeField]private Button shareButton;
    [SerializeField]
    private I2.Loc.Localize purchaseText;

    public void clockClose()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        Destroy(destroyWindow);
    }

    public void clickPurchase()
    { 
        if(GlobalController.current.checkValidPurchase()){
          // Passing false to SetParent keeps the prefab's own local layout instead of its world
          // position.
          Instantiate(purchaseWindPrefab).transform.SetParent(destroyWindow.transform.parent.transform, false);
        }else{   
         Instantiate(internetNotFound, destroyWindow.transform.parent.transform);
        }
        Destroy(destroyWindow);
    }

    public void clickSound()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        setStateSound();
    }

    private void setStateSound()
    {
         // Any nonzero sound mode counts as on, so the toggle turns sound off; SetNativeSize
         // resizes the Image to fit the new sprite.
         if(MusicSoundController.current.GetSoundMode() != 0){
              MusicSoundController.current.SoundOff();
              soundTarget.sprite = soundOff;
              soundTarget.SetNativeSize();
          }else{
             MusicSoundController.current.SoundOn();
             soundTarget.sprite = soundOn;
             soundTarget.SetNativeSize();
          }
    }

    public void RestorePurchase()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        // Unlike clickPurchase, this panel is not destroyed when the restore starts or when the
        // message is shown.
        if(GlobalController.current.checkValidPurchase()){
          GlobalController.current.RestorePurchase();
          ScenesLoader.LoadScene("difficultyMenu");
        }
        else
        {
           Instantiate(internetNotFound, destroyWindow.transform.parent.transform);
        }
        
    }

    public void ShareButtonClick()
    {

        string img = "shareImg";

        string shareText = "shareWinLvl";
        // The share text is looked up by localisation key and the image by Resources path; passing
        // a null url makes NativeShare use the game link.
        NativeShare.Share(localizeObj.instance().getLanguage(shareText), img, null, string.Empty);
    }

    public void Rate()
    {
        GlobalController.current.RateGame();
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    }

    public void onOpen()
    {
        // Owning exactly one of hard or medium without premium switches the title term; for
        // example, hard=1, medium=0 and premium=0 give a sum of 1.
        if(PlayerPrefs.GetInt("hard", 0) + PlayerPrefs.GetInt("medium", 0) == 1 && PlayerPrefs.GetInt("premium", 0) != 1){
          purchaseText.Term = "shopTitle";
        } 
        
        // The shop button is hidden when both difficulties or premium are owned. The else branch
        // only re-activates a button that is already active, so a button hidden earlier stays
        // hidden.
        if ((PlayerPrefs.GetInt("hard") == 1 && PlayerPrefs.GetInt("medium") == 1) || PlayerPrefs.GetInt("premium") == 1 ) {
            purchaseBtn.interactable = false;
            purchaseBtn.gameObject.SetActive(false);
          } else if(purchaseBtn.gameObject.activeSelf) {
          purchaseBtn.gameObject.SetActive(true); 
        }
        
        if(MusicSoundController.current.GetSoundMode() != 0){
            soundTarget.sprite = soundOn;
            soundTarget.SetNativeSize();
        }else{
            soundTarget.sprite = soundOff;
            soundTarget.SetNativeSize();
        }
    }

    void Awake(){
     onOpen();
     _restorePurchase.gameObject.SetActive(false);
    }
}
