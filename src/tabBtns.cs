using UnityEngine;
using UnityEngine.UI;
public class tabBtns : MonoBehaviour {
  // работает только для одного обьекта 
  // тоесть не может работать на двух сценах вместе!!!!

  public static tabBtns current;
  public GameObject ScrollContent;
  public Sprite normalImg;
  public Image selectImg;
  public void OnClick() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    // Deselects the previous tab and scrolls back to the top (1 is the top). Clicking the current
    // tab again skips the reset.
    if (current != null && current != this) {
      current.ScrollContent.SetActive(false);
      current.setNormalImg();
      GameSceneController._instance.getScrollRectItemPanel().verticalNormalizedPosition = 1f;
    }
    ScrollContent.SetActive(true);
    // The shared ScrollRect is pointed at this tab's content so that it scrolls the active list.
    GameSceneController._instance.getScrollRectItemPanel().content = ScrollContent.GetComponent<RectTransform>();
    this.setSelectImg();
    current = this;
  }

  void setNormalImg() {
    selectImg.enabled = false;
  }
  void setSelectImg() {
    selectImg.enabled = true;
  }
  // Use this for initialization
  void Start() {

  }

  // Update is called once per frame
  void Update() {

  }
}
