/*
 * Closes the calculator popup on click by destroying its object, then plays a click sound.
 */
using UnityEngine;

public class calcClose : MonoBehaviour {

    public GameObject calculatObj;

    public void OnMouseUp()
    {
        Destroy(calculatObj);
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    }

}
