/*
 * Handles one star of a rating window: touches light or clear the stars from the first through
 * this one in the window's _starButtons, using _id as this star's index, and release rates or
 * dismisses. Highlighting happens only while the window's _isEnabled is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateStar : MonoBehaviour {
    [SerializeField]
    public Image _image;
    [SerializeField]
    private rateAlarmWindow _rateController;
    public int _id;
    
    public void buttonController(){
       
        // Freezes all stars of the window, since every touch handler checks _isEnabled.
        _rateController._isEnabled=false;

      
    }

    private void Start()
    {
        GetComponent<Animation>().Play();
    }

   

   
    public void touchStarted()
    {
        
        if (_rateController._isEnabled)
        {
        for(int i=0;i<=this._id;i++)
        {
            _rateController._starButtons[i].GetComponent<RateStar>()._image.gameObject.SetActive(true);
        }
        }
    }

    public void touchActive()
    {
        
      
        if (_rateController._isEnabled)
        {
       
        for (int i = 0; i <= this._id; i++)
        {
            _rateController._starButtons[i].GetComponent<RateStar>()._image.gameObject.SetActive(true);
        }
    }
        // The count is set even when highlighting is frozen.
        this._rateController._starsCount=this._id;
    }

    public void touchCanselled()
    {
       
        if (_rateController._isEnabled)
        {
         
        for (int i = 0; i <= this._id; i++)
        {
            _rateController._starButtons[i].GetComponent<RateStar>()._image.gameObject.SetActive(false);
        }
        }
        this._rateController._starsCount=0;
    }


    public void touchEnded(){
        if (_rateController._isEnabled)
        {
            for (int i = 0; i <= this._id; i++)
            {
                _rateController._starButtons[i].GetComponent<RateStar>()._image.gameObject.SetActive(true);
            }
        }
        // Stars are frozen before the choice, so later touches change nothing. Example: releasing
        // on the star with _id 3, after touchActive stored 3, calls clickOnRate, while _id 2 calls
        // clickLater.
        _rateController._isEnabled=false;
          if (_rateController._starsCount >= 3)
        {
            _rateController.clickOnRate();
           }
          else
            {
                _rateController.clickLater();
    }       

   
}


}
