/*
 * A prompt window with close and purchase buttons, wired in Start. Purchasing opens either the
 * shop prefab or a no-internet prefab, chosen by GlobalController.checkValidPurchase, and both
 * buttons destroy the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockMessageWnd : MonoBehaviour
{
    [SerializeField]
    private GameObject purchaseWind;
    [SerializeField]
    private GameObject internetNotFoundPref;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Button purchaseBtn;

    void Start()
    {
        closeBtn.onClick.AddListener(Close);
        purchaseBtn.onClick.AddListener(OpenPurchase);
    }

    private void Close()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        Destroy(this.gameObject);
    }

    private void OpenPurchase()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
        // The new window is parented to this prompt's parent, so it stays in the same hierarchy
        // after the prompt is destroyed.
        Instantiate(GlobalController.current.checkValidPurchase() ? purchaseWind : internetNotFoundPref, this.gameObject.transform.parent);
        Destroy(this.gameObject);
    }
}
