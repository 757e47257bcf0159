using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class viewLvlBtn : MonoBehaviour
{
    [SerializeField] Button btn;
    [SerializeField] Text text;
    [SerializeField] Sprite unlockSprite;
    [SerializeField] Sprite lockSprite;
    [SerializeField] GameObject progress;
    [SerializeField] Text heard;
    [SerializeField] Color textColor;
    [SerializeField] GameObject lockObj;
    [SerializeField] GameObject shareWind;
    [SerializeField] string _diffName;
    [SerializeField] bool lockBtn = true;
    [SerializeField] GameObject purchaseWind;
    [SerializeField] GameObject parentWindow;
    [SerializeField] string keyShareBtn;
    [SerializeField] string keyShareTextAndroid;
    [SerializeField] string keyShareTextIOS;
    [SerializeField] difficultyMenuBtns diffmenu;
    [SerializeField] GameObject blockPanel;
    [SerializeField] messageOkWindow internetNotFoundWnd;

    void Awake()
    {
        gameProgress.OnNeedUnlock += OnNeedUnlock;
    }

    //---Анимация по захождению на новый лвл---
    private void OnNeedUnlock(string nameDiff)
    {
        nameDiff = nameDiff.ToLower();
        if (nameDiff == _diffName)
        {
            if (Window.CountOpen == 0) { animationUnlock(); }
        }
    }

    //---Получение статуса уровня---
    public bool getLockBtn()
    {
        return lockBtn;
    }

    //---Запуск визуала---
    public void animationUnlock()
    {
        var animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = true;
            animator.SetTrigger("playUnlock");
            GameController.instance().gameProgress.delNeedAnimDiff(_diffName);
        }
    }

    public void onAnimationEnd()
    {
        lockBtn = false;
        GetComponent<Button>().transition = Selectable.Transition.ColorTint;

        GameObject wind = Instantiate(shareWind);
        wind.transform.SetParent(parentWindow.transform, false);
        var textShare = keyShareTextAndroid;
#if UNITY_ANDROID
            textShare = keyShareTextAndroid;
#elif UNITY_IOS
        textShare = keyShareTextIOS;
#endif
        wind.GetComponent<shareWind>().setText(localizeObj.instance().getLanguage(keyShareBtn),textShare);
        blockPanel.SetActive(false);
    }
    public void onAnimationStart()
    {
        blockPanel.SetActive(true);
        diffmenu.hidePurchaseIfNeed();
    }
    //---Открытие кнопки(всегда прозрачность равна 0)---
    public void setunlock()
    {
        GetComponent<Button>().transition = Selectable.Transition.ColorTint;
        gameObject.GetComponent<Animator>().enabled = false;
        GetComponent<Image>().sprite = unlockSprite;
        btn.interactable = true;
        progress.SetActive(false);
        text.color = textColor;
        lockObj.SetActive(false);
        lockBtn = false;
        text.transform.localPosition = new Vector3(text.transform.localPosition.x, 0, text.transform.localPosition.z);
    }

    //---Закрытие кнопки(по дефолту)---
    public void setlock(int countHeard)
    {
        GetComponent<Image>().sprite = lockSprite;
        lockBtn = true;
        heard.text = countHeard.ToString();

    }

    IEnumerator wait(float sec, Action proc)
    {
        yield return new WaitForSeconds(sec);
        proc();
    }

    //---Открытие уровня---
    public void OpenNormal()
    {
        Analytics.CustomEvent("Normal level pressed");
        if (lockBtn == false)
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickUnlockBtn);
            difficulty.diffStruct diff = GameController.instance().difficulty.findByKey("medium");
            GameController.instance().choiceDifficulty = diff;
            ScenesLoader.LoadScene("gameMenu");
        }
        else
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn);
            Instantiate(purchaseWind, parentWindow.transform);
        }
    }

    public void OpenHard()
    {
        Analytics.CustomEvent("Hard level pressed");
        if (lockBtn == false)
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickUnlockBtn);
            difficulty.diffStruct diff = GameController.instance().difficulty.findByKey("hard");
            GameController.instance().choiceDifficulty = diff;
            ScenesLoader.LoadScene("gameMenu");
        }
        else
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn);
            Instantiate(purchaseWind, parentWindow.transform);
        }
    }

    private void OnDestroy()
    {
        gameProgress.OnNeedUnlock -= OnNeedUnlock;
    }
}
