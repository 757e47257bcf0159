/*
 * A simple dialog whose OK and close buttons play the click sound, run their optional callback,
 * and then destroy the configured window object. Callers set the text with setMessage and assign
 * onOkClick or onCloseClick before the player clicks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class messageOkWindow : MonoBehaviour
{
    [SerializeField]
    private Text  messageText;

    [SerializeField]
    private GameObject thisWindow;
    public Action onOkClick;
    public Action onCloseClick;

    public void clickClose()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        if(onCloseClick != null){
          onCloseClick();
        }
        closeWind();
    }

    public void setMessage(string val){
        messageText.text = val;
    }

    public void clickOK()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        if(onOkClick != null){
          onOkClick();
        }
        closeWind();
    }

    /// <summary>
    /// thisWindow is the object removed, which may be an ancestor of this component rather than its
    /// own GameObject.
    /// </summary>
    private void closeWind(){
        Destroy(thisWindow);
    }

    void Start()
    {
       
    }

    void Update()
    {
        
    }
}
