/*
 * Drives a shop window that sells three items keyed "premium", "medium" and "hard". Each Buy
 * method disables its button, registers a success callback and a failure handler with
 * PurchaseHandler, then starts the purchase. Success stores a PlayerPrefs flag, queues difficulty
 * unlock animations in gameProgress, and reruns onLoad, which refreshes prices and locks owned
 * items. Start calls the Window base first, so the window is counted as open before onLoad runs.
 */
using I2.Loc;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PurchaseController : Window
{
    public Button ImageAll;
    public Sprite LockAllImag;
    public Button ImageNormal;
    public Sprite NormalLockImag;
    public Button ImageHard;
    public Sprite LockhardImg;
    public GameObject destroyWind;
    public GameObject destroyWindow;

    [SerializeField]
    private Text btnTextAll;
    [SerializeField]
    private Text btnTextMedium;
    [SerializeField]
    private Text btnTextHard;

    
    /// <summary>
    /// Premium is bought through GlobalController.BuyPemiumSKU rather than Purchase, yet the
    /// callback still matches the "premium" sku. Animations are queued only for difficulties whose
    /// flag key does not exist yet, so a difficulty bought separately earlier is not queued again.
    /// </summary>
    public void BuyAll()
    {
       
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        ImageAll.GetComponent<Button>().interactable = false;
        PurchaseHandler.current.AddOnPurchaseOk(x => {
            if (x == "premium")
            {
                PlayerPrefs.SetInt("premium", 1);
                if(!PlayerPrefs.HasKey("medium")){
                  GameController.instance().gameProgress.addNeedAnimDiff("medium");
                }
                if(!PlayerPrefs.HasKey("hard")){
                  GameController.instance().gameProgress.addNeedAnimDiff("hard");
                }
                onLoad();
            }
        });
        // A failure for this sku re-enables the button so the player can try again.
        PurchaseHandler.current.onPurchaseFailed += sku => {
            if ("premium" == sku)
            {
                ImageAll.GetComponent<Button>().interactable = true;
            }
        };
        GlobalController.current.BuyPemiumSKU();
    }

    public void blockBtnsOnClick()
    {

    }

    public void BuyMedium()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        ImageNormal.interactable = false;
        // Unlike BuyAll, the medium animation is queued without checking for an existing flag.
        PurchaseHandler.current.AddOnPurchaseOk(x => {
            if (x == "medium")
            {
                PlayerPrefs.SetInt("medium", 1);
                GameController.instance().gameProgress.addNeedAnimDiff("medium");
                onLoad();
            }
        });
        PurchaseHandler.current.onPurchaseFailed += sku => {
            if (sku == "medium")
            {
                ImageNormal.interactable = true;
            }
        };
        PurchaseHandler.current.Purchase("medium");
    }

    public void BuyHard()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        ImageHard.interactable = false;
        PurchaseHandler.current.AddOnPurchaseOk(x => {
            if (x == "hard")
            {
                PlayerPrefs.SetInt("hard", 1);
                GameController.instance().gameProgress.addNeedAnimDiff("hard");
                onLoad();
            }
        });
        PurchaseHandler.current.onPurchaseFailed += sku => {
            if (sku == "hard")
            {
                ImageHard.interactable = true;
            }
        };
        PurchaseHandler.current.Purchase("hard");
    }

    public void closeWind()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        // The menu is reloaded only when it is the active scene and unlock animations are waiting,
        // so it can play them; the window object is destroyed in either case.
        if(SceneManager.GetActiveScene().name == "difficultyMenu" && !GameController.instance().gameProgress.needAnimDiffIsEmpty())
         SceneManager.LoadSceneAsync("difficultyMenu");
        Destroy(destroyWindow);
     }


    /// <summary>
    /// Locking swaps in the locked sprite and disables the Button component, so the item can no
    /// longer be clicked.
    /// </summary>
    private void lockAPrem()
    {
        ImageAll.GetComponent<Image>().sprite = LockAllImag;
        ImageAll.enabled  = false;
    }

    private void LockNormal()
    {
        Debug.LogError("!lock medium callback");
        ImageNormal.GetComponent<Image>().sprite = NormalLockImag;
        ImageNormal.enabled  = false;
    }

    private void LockHard()
    {
        ImageHard.GetComponent<Image>().sprite = LockhardImg;
        ImageHard.enabled = false;
    }
    protected override void Start()
    {
      base.Start();
      onLoad();
    }

    protected override void OnDestroy()
    {
       base.OnDestroy();
    }

    /// <summary>
    /// Prices come from PurchaseHandler.GetCost for each sku. Owning premium locks all three items.
    /// Owning either single difficulty also locks premium: for example, hard=1 and medium=0 give a
    /// sum of 1, which is greater than 0.
    /// </summary>
    private void onLoad(){
      GlobalController.current.HideBanner();
          btnTextHard.text = PurchaseHandler.current.GetCost("hard");
          btnTextMedium.text = PurchaseHandler.current.GetCost("medium");
          btnTextAll.text = PurchaseHandler.current.GetCost("premium");
            if (GlobalController.current.isPremium())
            {
                lockAPrem();
                LockHard();
                LockNormal();
            }

            // PlayerPrefs.GetInt returns 0 for a missing key, so an item that was never bought
            // stays unlocked.
            if (PlayerPrefs.GetInt("hard") != 0)
            {
                LockHard();
            }

            if (PlayerPrefs.GetInt("medium") != 0)
            {
                LockNormal();
            }
            if (PlayerPrefs.GetInt("hard") + PlayerPrefs.GetInt("medium") > 0)
            {
                lockAPrem();
            }
    }
}
