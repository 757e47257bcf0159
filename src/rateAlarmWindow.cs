/*
 * Drives a shown rate window: Start links the don't-show toggle to the controller's
 * onClickNotShowAgain callback and sets the localized header and toggle texts from the
 * controller's terms. The rate, later and close actions destroy thisWindow, and destroying this
 * component raises onDestroyWindow. Every action reaches the controller through
 * rateAlarmController.instance().
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

 public class rateAlarmWindow : MonoBehaviour
 {

    [SerializeField]
    private Toggle notShowAgain;
    [SerializeField]
    private GameObject thisWindow;   
    [SerializeField]
    private Localize headerText;
    [SerializeField]
    private Localize dontShowText;
    [SerializeField]
    public List<RateStar> _starButtons;
    public int _starsCount;
    public bool _isEnabled=true;
         
    void Start(){

        notShowAgain.onValueChanged.AddListener(delegate(bool check)
        {
            if (rateAlarmController.instance().onClickNotShowAgain != null)
            {
                rateAlarmController.instance().onClickNotShowAgain(check);
            }
        });
            if (this.headerText != null)
                this.headerText.SetTerm(rateAlarmController.instance().headerTextWindow);
            else
                Debug.LogError("Localize headerText not found");

            if (this.dontShowText != null)
                this.dontShowText.SetTerm(rateAlarmController.instance().notShowTextWindow);
            else
                Debug.LogError("Localize dontShowText not found");
    }

    public void clickOnRate(){
        // Rating also blocks future prompts before opening the game link and firing onRate.
        rateAlarmController.instance().setNotShowAgain();
        rateAlarmController.instance().RateGame();
        if (rateAlarmController.instance().onRate != null)
        {
            rateAlarmController.instance().onRate();
        }
        Destroy(thisWindow);
        
    }
    public void clickLater(){
        if (thisWindow != null)
        {
            Destroy(thisWindow);
        }
    }
    
    public void close(){
        // Closing blocks future prompts only when the toggle is on; clickLater never does.
        if (notShowAgain.isOn)
        {
            rateAlarmController.instance().setNotShowAgain();
        }  
         if (thisWindow != null)
        {
            Destroy(thisWindow);
        }      
    }

    void OnDestroy()
    {
        rateAlarmController.instance().onDestroyWindow();
    }

    public void setStarsCount(Button button){
    // The button argument is ignored; this only freezes the stars.
    _isEnabled=false;      
     }
 }
