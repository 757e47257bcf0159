/*
 * Drives the game scene's visitor panel. It shows the current animal's happy, normal or sad face
 * from sprites loaded by setVisitor. It keeps a row of house pictures where houseIndex counts the
 * filled ones. It also fills the day and tips texts and fires Animator triggers for the visitor
 * animations. Each face setter stops any pending happySec revert first, so the last face call
 * wins. fiftyPercent returns to the normal face, opens the tips and raises onFiftyPerentRotate.
 */
using static allItemsAndAnimals;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VisitorPanel : MonoBehaviour {
    [SerializeField]
    private Sprite fillHousePicture, EmptyHousePicture;
    [SerializeField]
    private GameObject contentHousesPanel;

    [SerializeField]
    tips tipsPlace;
    [SerializeField]
    private GameObject tipsPlaceContent;
    [SerializeField]
    private Text tipsText, dayText;
    [SerializeField]
    private Sprite happy,
        normal;
    [SerializeField]
    string[] pathWinSound;
    [SerializeField]
    private Sprite sad;
    [SerializeField]
    private Image placeVisitor;
    [SerializeField]
    Sprite BG;

    [SerializeField]
    Sprite[] bgDayPlace;
    [SerializeField]
    GameObject dayPanel;

    /// <summary>
    /// Raised by fiftyPercent when set. A null value is skipped.
    /// </summary>
    public Action onFiftyPerentRotate;


    [SerializeField]
    GameObject bable;
    [SerializeField]
    private GameObject subTipObj;

    Coroutine happyCoroutine;

    /// <summary>
    /// Static, so the last visitor name is shared by all panels and kept across scene loads.
    /// </summary>
    static string nameBeforeAnimal=string.Empty;

    /// <summary>
    /// The number of filled houses, which is also the index of the next house to fill.
    /// </summary>
    private int houseIndex;
    public GameObject gettipsPlaceContent() {
        return tipsPlaceContent;
    }

    public void Start() {
        
        
    }
    public string getNameBeforeAnimal() {
        return nameBeforeAnimal;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the children still count until then.
    /// </summary>
    public void clearTipsPlace()
    {
        foreach (Transform obj in tipsPlaceContent.transform)
        {
            Destroy(obj.gameObject);
        }
    }

    public void animationSubTip() {
        subTipObj.GetComponent<Animator>().SetTrigger("playSub");
    }

    public string[] getPathSoundWin() {
        return pathWinSound;
    }
     
    /// <summary>
    /// Sprites load from the animal's pathFolder joined with "/" and each face name. A missing
    /// sprite loads as null. These loads overwrite the sprites set in the inspector.
    /// </summary>
    public void setVisitor(string nameAnimal)
    {
        nameBeforeAnimal = nameAnimal;
        animals animalsStruct = GameController.instance().allItemAndAnimals.findAnimalByKey(nameAnimal);
       
        happy = Resources.Load<Sprite>(animalsStruct.pathFolder + "/"+animalsStruct.happyName);
        normal = Resources.Load<Sprite>(animalsStruct.pathFolder + "/"+animalsStruct.normalName);
        sad = Resources.Load<Sprite>(animalsStruct.pathFolder + "/"+animalsStruct.sadName);
        pathWinSound =animalsStruct.pathSoundWin;
    }
    /// <summary>
    /// StartCoroutine runs happyface up to its first yield right away. Its setHappyView therefore
    /// stops the previously stored coroutine, and an older pending revert to normal is cancelled.
    /// </summary>
    public void happySec(float sec) {

        happyCoroutine = StartCoroutine(happyface(sec));
	}

    /// <summary>
    /// Only the counter moves, clamped at 0; for example, index 3 stepped back 5 becomes 0.
    /// RecreateHousePictur repaints the sprites to match.
    /// </summary>
    public void backToHouse(int countStepBack)
    {
        houseIndex -= countStepBack;
        if (houseIndex < 0) houseIndex = 0;
    }

    /// <summary>
    /// Replaces the bubble's content with obj and scales it so one house size fits the bubble rect.
    /// For example, a 200x100 bubble and a 100x100 house give min(2, 1) = 1.
    /// </summary>
    public void setToBable(GameObject obj)
    {
        foreach (Transform objTransform in bable.transform)
        {
            Destroy(objTransform.gameObject);
        }

        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        obj.transform.SetParent(bable.transform, false);
        Rect rect = bable.GetComponent<RectTransform>().rect;

        float whidth = GameSceneController._instance.gridController.getwhidthHouse();
        float height = GameSceneController._instance.gridController.getHeightHouse();
        float scallToParent = Mathf.Min(rect.width / whidth, rect.height / height);
        Debug.LogError("scale1:"+ scallToParent);
        obj.transform.localScale = new Vector2(scallToParent, scallToParent);
        // Shifts left by half the scaled house width.
        obj.transform.localPosition = new Vector2(obj.transform.localPosition.x - (whidth / 2) * scallToParent, obj.transform.localPosition.y);
	}


    IEnumerator happyface(float sec) {
        setHappyView();
        yield return new WaitForSeconds(sec);
        setNormalView();
    }

    public void setHappyView()
    {
        stopHappyCorout();
        placeVisitor.sprite = happy;
        placeVisitor.SetNativeSize();
    }

    public void setNormalView()
    {
        stopHappyCorout();
        placeVisitor.sprite = normal;
        placeVisitor.SetNativeSize();
    }

    void stopHappyCorout()
    {
        if (happyCoroutine != null)
            StopCoroutine(happyCoroutine);
    }

    public void setSadView()
    {
        stopHappyCorout();
        placeVisitor.sprite = sad;
        placeVisitor.SetNativeSize();
    }

    /// <summary>
    /// The template's {0} receives the day number.
    /// </summary>
    public void setDayText(String template,int dayNumber) {
        dayText.text = string.Format(template, dayNumber);
    }
    /// <summary>
    /// The template's {0} receives the tips left and {1} the maximum.
    /// </summary>
    public void setTipText(String template, int leftTips, int maxTips) {
        tipsText.text = string.Format(template,leftTips,maxTips);
    }
    /// <summary>
    /// Picks the day background by count / 5 using integer division, clamped to the last sprite.
    /// With 3 sprites, 12 houses give index 2 and 17 give 3, which clamps to the last. The new
    /// houses are added after any existing children.
    /// </summary>
    public void fillPicturesHouses(int count)
    {
        Image img = dayPanel.GetComponent<Image>();
        if (bgDayPlace.Length <= count / 5)
        {
            img.sprite = bgDayPlace[bgDayPlace.Length-1];
        }
        else
        img.sprite = bgDayPlace[count / 5];
        img.SetNativeSize();


        for (int i = 0; i < count; i++)
        {
            GameObject obj = new GameObject("pictureHouse(Clone)");
            obj.AddComponent<Image>().sprite = EmptyHousePicture;
            obj.transform.SetParent(contentHousesPanel.transform, false);
        }
        // Forces a layout pass so the rects read by CalculateHousePanelSize include the new
        // houses.
        Canvas.ForceUpdateCanvases();
        CalculateHousePanelSize();
    }

    /// <summary>
    /// True when houseIndex points at the last child; for example, with 5 houses this is index 4.
    /// </summary>
    public bool isLastHouse()
    {
        return contentHousesPanel.transform.childCount - 1 == houseIndex;
    }

    public int getHouseIndex()
    {
        return houseIndex;
    }
    public int getMaxHouse()
    {
        return contentHousesPanel.transform.childCount;
    }

    /// <summary>
    /// The guard keeps houseIndex from passing the child count, so the filled count tops out at the
    /// number of houses.
    /// </summary>
    public void NextHousePicture()
    {
        if (contentHousesPanel.transform.childCount> houseIndex)
        {
            contentHousesPanel.transform.GetChild(houseIndex).GetComponent<Image>().sprite = fillHousePicture;
            houseIndex += 1;
        }
    }

    /// <summary>
    /// Shrinks the houses panel to fit the height left in its parent, and never enlarges it. For
    /// example, a parent 500 high with the panel at y -100 leaves 400, and a panel 500 high gets
    /// scale 0.8.
    /// </summary>
    public void CalculateHousePanelSize()
    {
        RectTransform parent = contentHousesPanel.transform.parent.GetComponent<RectTransform>();
        float parentHeight = parent.rect.height;
        Debug.LogWarning("parentHeight:" + parent.rect.height);
        RectTransform currPane = contentHousesPanel.GetComponent<RectTransform>();
        Debug.LogWarning("currPaneSize:" + currPane.rect.height);
        float parentDif = parentHeight + currPane.transform.localPosition.y ;
        Debug.LogWarning("freeSize:" + parentDif);
        float scaleTheRest = parentDif / currPane.rect.height;
        currPane.transform.localScale = scaleTheRest < 1 ? new Vector2(scaleTheRest, scaleTheRest) : Vector2.one;
    }
    public void RecreateHousePictur()
    {
        int i = 0;
        foreach (Transform obj in contentHousesPanel.transform)
        {
            // The first houseIndex houses are shown filled and the rest empty.
            obj.GetComponent<Image>().sprite = i < houseIndex ? fillHousePicture : EmptyHousePicture;
            i++;
        }

    }

    public void openTips()
    {
        tipsPlace.openAnimation();
    }
    public void startRotateVisitorAnimation() {
        GetComponent<Animator>().SetTrigger("rotateVisitor");
    }

    public void Cry() {
        GetComponent<Animator>().SetTrigger("cry");
    }

    public void rotateHead()
    {
        GetComponent<Animator>().SetTrigger("rotateHead");
    }
    public void setRotateBg() {
        // Unlike the face setters, this does not resize to the sprite's native size.
        placeVisitor.sprite=BG;
    }
    public void endRotationVisitorAnimation()
    {
    }

    /// <summary>
    /// Returns to the normal face before opening the tips and notifying any listener.
    /// </summary>
    public void fiftyPercent() {
        setNormalView();
        // анимацию подсказок
        tipsPlace.openAnimation();
        if (onFiftyPerentRotate != null)
            onFiftyPerentRotate();
    }
}
