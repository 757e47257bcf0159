using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Win dialog. On start it plays the win sound, hides the banner and picks the title text.
/// </summary>
public class winWindow : MonoBehaviour {

    [SerializeField]
    Button next;
    [SerializeField]
    Text youWinText;
    [SerializeField]
    string shareImagePath,shareImagePathIOS;

    private Action callback;

    bool endDiff = false;
    public void Start() {
        MusicSoundController.current.PlaySound(MusicSoundController.current.winShow);
        GlobalController.current.HideBanner();
        // On the last level of the difficulty, the next difficulty is queued for its unlock
        // animation if it exists and is still locked. The menu button then leads to the difficulty
        // menu.
        if (GameController.instance().choiceLvl.Equals(GameController.instance().levelsBd.getLastLvl().lvlKey)
           ) {
            youWinText.text=localizeObj.instance().getLanguage("Congratulations");
            difficulty.diffStruct current = GameController.instance().difficulty.getNextDiff(GameController.instance().choiceDifficulty.key);
            // A default diffStruct means there is no next difficulty.
            if (!current.Equals(new difficulty.diffStruct()) && 
                !GameController.instance().gameProgress.isdiffUnnlock(current.key)) {
                GameController.instance().gameProgress.addNeedAnimDiff(current.key);
            }
            endDiff = true;
        } else {
            youWinText.text = localizeObj.instance().getLanguage("youWin");
        }
    }

    private void goToNextLvlProc() {
        levelsBd.lvlStuct nextLvl = GameController.instance().levelsBd.getNextLvlBy(GameController.instance().choiceLvl);
        GlobalController.current.ShowInterstitial();
        // A default lvlStuct means there is no next level, so the difficulty menu loads instead.
        if (nextLvl.Equals(new levelsBd.lvlStuct())) {
            SceneManager.LoadSceneAsync("difficultyMenu");
            return;
        }

        GameController.instance().choiceLvl = nextLvl.lvlKey;

        SceneManager.LoadSceneAsync("gameScene");
    }

    public void goToNextLvl() {
        // Subscribes before ShowIfCan so onDestroyWindow can run the navigation if the rate window
        // is shown. Otherwise it runs right here.
        rateAlarmController.instance().onDestroyWindow += goToNextLvlProc;
        if (!rateAlarmController.instance().ShowIfCan(gameObject.transform.parent)) {
            goToNextLvlProc();
        } else {
            Destroy(gameObject);
        }
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    }

    public void Share() {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        analyticController.share("win window");

		string shareTextKey = "shareWinLvl";
		string pathImg = shareImagePath;
#if UNITY_IOS
		pathImg = shareImagePathIOS;
#endif

        NativeShare.Share(localizeObj.instance().getLanguage(shareTextKey), pathImg, null);
    }

    private void gToMenuProc() {
        if (!endDiff) {
            SceneManager.LoadSceneAsync("gameMenu");
        } else {
            SceneManager.LoadSceneAsync("difficultyMenu");
        }
    }
    public void goToMenu() {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        rateAlarmController.instance().onDestroyWindow += gToMenuProc;
        if (!rateAlarmController.instance().ShowIfCan(gameObject.transform.parent)) {
            gToMenuProc();
        } else {
            Destroy(gameObject);
        }
       
    }
}
