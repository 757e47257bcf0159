using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Panel for a lost level, or for confirming a leave when setAsLeavePanel(true) is called.
/// </summary>
public class loseWindow : MonoBehaviour {
  [SerializeField]
  private GameObject purchasePrefab;
  [SerializeField]
  private Transform parentThiswindow;
  [SerializeField]
  private GameObject closeObj;
  [SerializeField]
  private Text main;
  [SerializeField]
  private bool leavePanel;
  [SerializeField]
  private string shareImagePath;
  [SerializeField]
  private string shareImagePathIOS;
  [SerializeField]
  private GameObject restartObj;
  [SerializeField]
  private Text remainingLevels;
  [SerializeField]
  private messageOkWindow internetNotFound;
  /// <summary>
  /// clickChoice lets close, restart and goToMenu act only once. Destroy takes effect at frame end,
  /// so a double tap would otherwise run twice.
  /// </summary>
  private bool clickChoice = false;
  private bool clickGoTomenu = false;
  /// <summary>
  /// true is leave mode, with a close button and no restart. false is lose mode, with restart and
  /// no close.
  /// </summary>
  public void setAsLeavePanel(bool val) {
    if (val) {
      closeObj.SetActive(true);
      restartObj.SetActive(false);
      main.text = localizeObj.instance().getLanguage("LEAVING");
    } else {
      main.text = localizeObj.instance().getLanguage("lose");
      closeObj.SetActive(false);
      restartObj.SetActive(true);
    }
  }
  // Use this for initialization
  void Start() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.loseShow);

    GlobalController.current.HideBanner();
    // Purchase and message windows are placed under this parent, beside this panel rather than
    // inside it.
    parentThiswindow = this.gameObject.transform.parent;

    VisitorPanel visitor = GameSceneController._instance.getVisitor();

    // The localized template gets {0} as the current house index and {1} as the maximum number of
    // houses.
    SetText(localizeObj.instance().getLanguage("countBuild"), visitor.getHouseIndex(), visitor.getMaxHouse());
  }
  public void setMainText(string mainText) {
    main.text = mainText;
  }
  private void OnDestroy() {
    // The banner hidden in Start comes back here, except on the way to the menu, where an
    // interstitial is shown instead.
    if (!clickGoTomenu) {
      GlobalController.current.ShowBanner();
    }
  }
  public void getLvlInfo() {

  }
  public void SetText(string template, int countlvlHave, int coundLvlLost) {
    remainingLevels.text = string.Format(template, countlvlHave, coundLvlLost);
  }

  public void closeWind() {

    if (!clickChoice) {
      MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
      GameSceneController._instance.getVisitor().setNormalView();
      Destroy(gameObject);
      clickChoice = true;
    }
  }
  public void restart() {
    if (!clickChoice) {


      MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);

      // Progress is recorded with false before the level is rebuilt from house 1.
      GameController.instance().gameProgress.addLvlToProgress(GameController.instance().choiceLvl, false);
      GameSceneController._instance.getVisitor().backToHouse(1);
      GameSceneController._instance.showtapNextBuild();
      GameSceneController._instance.getVisitor().RecreateHousePictur();
      Destroy(gameObject);
      clickChoice = true;
    }
  }
  public void goToMenu() {
    if (!clickChoice) {

      MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);

      VisitorPanel visitor = GameSceneController._instance.getVisitor();
      analyticController.leavLvl(GameController.instance().choiceLvl.ToString(),
          visitor.getHouseIndex(),
          visitor.getMaxHouse()
      );
      ScenesLoader.LoadScene("gameMenu");
      GlobalController.current.ShowInterstitial();
      clickGoTomenu = true;
      clickChoice = true;
    }
  }

  public void Purchase() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickUnlockBtn);
    // Opens the store only when the purchase check passes. Otherwise a message window opens.
    if (GlobalController.current.checkValidPurchase()) {
      GameObject newStore = Instantiate(purchasePrefab);
      newStore.transform.SetParent(parentThiswindow, false);
    } else {
      Instantiate(internetNotFound, parentThiswindow);
    }
  }

  public void share() {
    MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn);
    string pathImg = shareImagePath;
#if UNITY_IOS
    pathImg = shareImagePathIOS;
#endif

    NativeShare.Share(localizeObj.instance().getLanguage("shareWinLvl"), pathImg, null, string.Empty);

    analyticController.share("lose Window");
  }
}
