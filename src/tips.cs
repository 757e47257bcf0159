/*
 * Opens and closes the tips paper. Opening hides the banner, blocks item dragging, marks the child
 * panel open and plays the open animation. ClickTips undoes each step but leaves the object active
 * until hide.
 */
using UnityEngine;
using UnityEngine.UI;
public class tips : MonoBehaviour {
  [SerializeField]
  private Animator paperAnimator;
  [SerializeField]
  private Image rayCastPane;
  // Use this for initialization
  void Start() {

  }
  public void openAnimation() {
    GlobalController.current.HideBanner();
    GameSceneController._instance.setCanDragItem(false);
    this.gameObject.SetActive(true);
    // Activation comes first because GetComponentInChildren skips inactive objects by default.
    this.gameObject.GetComponentInChildren<panelTipsAnimation>().openNow(true);
    paperAnimator.SetBool("open", true);
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickTips);

    rayCastPane.raycastTarget = true;
  }
  public void hide() {
    GlobalController.current.ShowBanner();
    this.gameObject.SetActive(false);
  }
  public void ClickTips() {
    GlobalController.current.ShowBanner();
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickTips);
    this.gameObject.GetComponentInChildren<panelTipsAnimation>().openNow(false);
    paperAnimator.SetBool("open", false);

    GameSceneController._instance.setCanDragItem(true);
  }
}
