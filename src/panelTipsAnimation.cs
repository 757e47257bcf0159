/*
 * Stores an open flag set by tips, and closeTips turns off raycasts on tipsPlace only while that
 * flag is false.
 */
using UnityEngine;
using UnityEngine.UI;
public class panelTipsAnimation : MonoBehaviour
{
    [SerializeField]
  bool trigger;
  [SerializeField]
  Image tipsPlace;
  public void openNow(bool val) {
        trigger = val;
  }
  public void openTips() {

  }

  public void closeTips() {
    if (!trigger) {
      tipsPlace.raycastTarget = false;
    }
  }
}
