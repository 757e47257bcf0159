/*
 * Drives the difficulty selection menu. On Start it hides the purchase button when nothing is left
 * to buy, waits for the kickstarter banner, starts menu music and shows an interstitial. It then
 * marks each difficulty button locked or unlocked from the heart count in game progress. The
 * button handlers open the settings, purchase or kickstarter windows. OpenEzLvl loads the game
 * menu only when ChooseComplexity accepts the "ez" difficulty and stores it on GameController.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class difficultyMenuBtns : MonoBehaviour
{
    /// <summary>
    /// Pairs a difficulty key, looked up in GameController's difficulty table, with its button
    /// object. Start only processes values that carry a viewLvlBtn component.
    /// </summary>
    [SerializeField] private keyValue[] diffBtn;
    [SerializeField] private GameObject settingsWindow;
    [SerializeField] private GameObject parentWindow;
    [SerializeField] private GameObject purchaseWind;
    [SerializeField] private bool lockBtn;
    [SerializeField] private GameObject purchaseBtn;
    [SerializeField] private Image kickStarterImage;
    [SerializeField] private messageOkWindow internetNotFound;
    [System.Serializable]
    public struct keyValue
    {
        [SerializeField] public string key;
        [SerializeField] public GameObject value;
    }

    public void setLockBtn(bool val)
    {
        lockBtn = val;
    }

    public void openSettings()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("Settings pressed");
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn);
        GameObject g = Instantiate(settingsWindow);
        g.transform.SetParent(parentWindow.transform, false);
    }

    public void hidePurchaseIfNeed()
    {
        // Purchase is hidden for premium users, or when both the "medium" and "hard" prefs are
        // nonzero. GetInt returns 0 for a missing key, so a fresh install keeps the button.
        if (GlobalController.current.isPremium() || (PlayerPrefs.GetInt("medium") != 0 && PlayerPrefs.GetInt("hard") != 0))
        {
            purchaseBtn.SetActive(false);
        }
    }

    public void OpenPurchase()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn);

        // When checkValidPurchase fails, the internetNotFound message window is instantiated
        // instead of the purchase window.
        if (GlobalController.current.checkValidPurchase())
        {
            
            GameObject g = Instantiate(purchaseWind);
            g.transform.SetParent(parentWindow.transform, false);
        }
        else
        {
            GameObject.Instantiate(internetNotFound, parentWindow.transform);
        }
    }

    private void OnDestroy()
    {
    }

    public void OpenKickStarterGameURL()
    {
        analyticController.kickStarterClick();
        kickstarterController.instance().OpenKickStartetBanner();
    }

    private IEnumerator waitKickStarter()
    {
        // Polls once per frame until the banner reports that it has loaded, then hands it the
        // image. If it never loads, the coroutine runs until this object is destroyed or disabled.
        while (kickstarterController.instance().isLoaded() == false)
        {
            yield return null;
        }
        kickstarterController.instance().setDynamicBanner(kickStarterImage);
    }

    private void Start()
    {
        hidePurchaseIfNeed();
        StartCoroutine(waitKickStarter());

        if (!MusicSoundController.current.playNow(MusicSoundController.current.bdMenu))
        {
            MusicSoundController.current.PlayGameBackgroundMusic(MusicSoundController.current.bdMenu);
        }
        GlobalController.current.ShowInterstitial();
        GlobalController.current.HideBanner();

        for (int i = 0; i < diffBtn.Length; ++i)
        {
            bool animLock = false;

            if (diffBtn[i].value.GetComponent<viewLvlBtn>() != null)
            {
                difficulty.diffStruct btnDiff = GameController.instance().difficulty.findByKey(diffBtn[i].key);

                // A button enters this branch when its difficulty is still locked or a pending
                // unlock animation is recorded for it. Example: a locked "medium" needing 10
                // hearts, with countHeart at 12, is marked unlocked, its pending entry is removed
                // and animationUnlock plays. setlock still runs afterwards with the required
                // count.
                if (!GameController.instance().gameProgress.isdiffUnnlock(diffBtn[i].key) || GameController.instance().gameProgress.isExistNeedAnimDiff(diffBtn[i].key))
                {
                    if (GameController.instance().gameProgress.countHeart >= btnDiff.countHeartNeed || GameController.instance().gameProgress.isExistNeedAnimDiff(diffBtn[i].key))
                    {
                        GameController.instance().gameProgress.delNeedAnimDiff(diffBtn[i].key);
                        GameController.instance().gameProgress.setUnlockDiff(btnDiff.key);
                        diffBtn[i].value.GetComponent<viewLvlBtn>().animationUnlock();
                        animLock = true;
                    }
                    int countNeed = GameController.instance().difficulty.findByKey(diffBtn[i].key).countHeartNeed;
                    diffBtn[i].value.GetComponent<viewLvlBtn>().setlock(countNeed);
                }
                else
                {
                    diffBtn[i].value.GetComponent<viewLvlBtn>().setunlock();
                }
            }
        }
    }

    private bool ChooseComplexity(string key)
    {
        bool retVal = false;

        difficulty.diffStruct diff = GameController.instance().difficulty.findByKey(key);
        // When findByKey returns the default struct, the key counts as missing: it is logged as an
        // error and rejected.
        if (diff.Equals(default(difficulty.diffStruct)) == false)
        {
            if (GameController.instance().gameProgress.countHeart >= diff.countHeartNeed)
            {
                retVal = true;
                GameController.instance().choiceDifficulty = diff;
            }
            else
            {
                retVal = false;
            }
        }
        else
        {
            Debug.LogError("Difficuld:" + key + " not found. Look at" + AppSettings.nameFileDifficulty);
            retVal = false;
        }
        return retVal;
    }

    public void OpenEzLvl()
    {
        UnityEngine.Analytics.Analytics.CustomEvent("Easy level pressed");
        float sec = MusicSoundController.current.PlaySound(MusicSoundController.current.clickUnlockBtn);

        // The scene loads only when the heart count meets the difficulty's requirement. Otherwise
        // the click just plays its sound.
        if (ChooseComplexity("ez"))
        {
            ScenesLoader.LoadScene("gameMenu");
        }
    }

    private IEnumerator loop()
    {
        for (int i = 0; i < int.MaxValue; ++i)
        {
            yield return null;
            Debug.LogError(i);
        }
    }

    private IEnumerator wait(float sec, System.Action proc)
    {
        yield return new WaitForSeconds(sec);
        proc();
    }

    public void ClickMoreGame()
    {

    }
}
