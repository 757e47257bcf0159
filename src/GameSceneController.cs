/*
 * Runs one game-scene level in which a house is generated on a grid and the player rebuilds it
 * from scrollable item tabs while a visitor animal shows the target picture. Start loads the level
 * record, sets the tip budget and calls recreateBuild. recreateBuild calls generateLvl to lay out
 * blocks and place the target images, then fills each tab with the real blocks plus extra unlocked
 * ones, and picks a visitor. generateBlocks is the layout shared by generation, size lookup and
 * findGenerateBlocks. onBuildingIsTrue and onWrongPositrion end a house: the level is either won,
 * moves to the next house, or ends with a lose or exit window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameSceneController : MonoBehaviour
{
    #region field
    [SerializeField]
    public const int COUNT_ITEM_IN_SCROLL = 5;
    public GridController gridController;
    /// <summary>
    /// Set only by setUnlimTips, which runs when the chosen difficulty is the first entry in
    /// diffArr; it lifts the tip limit and turns on the cloned bubble picture.
    /// </summary>
    private Boolean isEzLvl=false;
    private Boolean canDragItem=false;

    private System.Random rand;
    /// <summary>
    /// Padding in pixels added to the target grid's height and width before the fit-to-parent scale
    /// is computed in generateLvl.
    /// </summary>
    private float offsetHeight = 120, offsetWidth= 50;

    [SerializeField]
    private int countCurrTips;

    [SerializeField]
    private VisitorPanel visitor;
    [SerializeField]
    private FillItemsScroll fillTitemsScroll;
    [SerializeField]
    private GameObject winWindowPref, loseWindowPref, parentWindow, exitWindow;
    [SerializeField]
    private GameObject tapNextBuild;
    [SerializeField]
    private ScrollRect scrollRectItemPanel;
    [SerializeField]
    private float happySec;
    [SerializeField]
    private GameObject carContent;
    [SerializeField]
    private Image rayCastPane;

    [SerializeField]
    private GameObject particleStar;

    [Header("UnlimTip")]
    [SerializeField]
    private GameObject[] hideObjects;
    [SerializeField]
    private GameObject[] visibleObjects;

    /// <summary>
    /// Layout from the last generateLvl call. Each element's CellIndexNum holds the anchor cell
    /// (row, col) of the block that covers it, so every cell of a multi-cell block points to the
    /// same anchor.
    /// </summary>
    private GenerateBuild.elementBlock[,] generateBlocks;

    #endregion
    #region var
    public  GameSceneController()
    {
        
    }

    /// <summary>
    /// Assigned in Start, not in Awake, so it is only set once this component's Start has run.
    /// </summary>
    public static GameSceneController _instance { get; set; }

    public int countMaxTips { get; set; } // tips

    /// <summary>
    /// Loaded in Start from the chosen level key and reused by every rebuild, win and loss.
    /// </summary>
    private levelsBd.lvlStuct levelStruct { get; set; }

    #endregion
    #region funcs
    public ScrollRect getScrollRectItemPanel()
    {
        return scrollRectItemPanel;
    }

    public VisitorPanel getVisitor()
    {
        return visitor;
    }

    public void setCanDragItem(bool val)
    {
        canDragItem = val;
    }
    public bool getCanDragItem()
    {
        return canDragItem;
    }

    public int getCountCurrTips()
    {
        return countCurrTips;
    }
    public void setCountCurrTips(int val)
    {
        countCurrTips = val;
    }

    /// <summary>
    /// Builds the next house of the same level without reopening the tips; it is called after a
    /// correct, non-final house.
    /// </summary>
    public void showtapNextBuild()
    {
        recreateBuild(levelStruct, false);
    }

    /// <summary>
    /// Only in the unlimited-tips mode: refreshes the tips-place layout, clones it and hands the
    /// copy to the visitor's bubble. It runs once after the first build and again each time
    /// onFiftyPerentRotate fires, so the bubble shows the current house.
    /// </summary>
    private void ChangeBableBuilding()
    {
        if (isEzLvl)
        {
            GameObject tipsPlace = visitor.gettipsPlaceContent();
            tipsPlace.GetComponent<RectTransform>().ForceUpdateRectTransforms();
            GameObject clone = Instantiate(tipsPlace);
            visitor.setToBable(clone);
        }
    }

    /// <summary>
    /// Uses the level's string key to look up the items and animals tied to it, then queues them in
    /// newItemController as new unlocks.
    /// </summary>
    public void addNewItemToCar() {
        allItemsAndAnimals.items[] list = GameController.instance().allItemAndAnimals.getItemsByLvl(levelStruct.lvlKey.getStringKey());
        allItemsAndAnimals.animals[] arrAnimal = GameController.instance().allItemAndAnimals.getAnimalsByLvl(levelStruct.lvlKey.getStringKey());
        newItemController.instance().addNewAnimal(arrAnimal);
        newItemController.instance().addNewItems(list);
    }

    /// <summary>
    /// The finished check must come before addLvlToProgress. Otherwise the level would already
    /// count as finished, and the first-time reward through addNewItemToCar would never be given.
    /// </summary>
    public void WinLevel()
    {//win
        analyticController.win(GameController.instance().choiceLvl.ToString());
        GameObject winPref= Instantiate(winWindowPref);
        winPref.transform.SetParent(parentWindow.transform, false);
        if (!GameController.instance().gameProgress.thisLvlIsFinish(levelStruct.lvlKey))
        {
            addNewItemToCar();
        }
        GameController.instance().gameProgress.addLvlToProgress(levelStruct.lvlKey,true);
    }

    /// <summary>
    /// Rows are printed from the highest index down, so row 0 appears last, at the bottom, as in
    /// the built house.
    /// </summary>
    public void printMap()
    {
        string line = string.Empty;
        for (int i = gridController.mapBuild.GetLength(0) - 1; i >= 0; i--)
        {
            line = string.Empty;
            for (int j = 0; j < gridController.mapBuild.GetLength(1); j++)
            {
                line += gridController.mapBuild[i, j] + " ";
            }
            Debug.LogError(line);
        }
    }

    /// <summary>
    /// Linear scan of generateBlocks for a cell whose key, anchor row, anchor column and facing all
    /// match. Any one cell of a multi-cell block is enough to return true.
    /// </summary>
    public bool findGenerateBlocks(string nameItem,int startIndexRow, int startIndexCol,bool left)
    {
        for (int i = 0; i < generateBlocks.GetLength(0); i++)
        {
            for (int j = 0; j < generateBlocks.GetLength(1); j++)
            {
                if (generateBlocks[i, j].blockKey == nameItem
                    && generateBlocks[i, j].CellIndexNum.num1== startIndexRow
                    && generateBlocks[i, j].CellIndexNum.num2 == startIndexCol
                    && generateBlocks[i, j].left == left) {
                    return true;
                }
            }
        }
        return false;
    }
    
    /// <summary>
    /// Collects the block keys allowed at the current difficulty: the addBlockKey lists of every
    /// lower unlocked difficulty plus the blocks unlocked in progress, with duplicates removed.
    /// Then it groups the full item list by typeBlock, keeping only allowed keys. Each type is
    /// added once, on the first key of that type, and types with no allowed items are left out.
    /// </summary>
    private void fillDictionary(ref Dictionary<string, allItemsAndAnimals.items[]> dictionary) {
        allItemsAndAnimals.items item;
        string currentDifficyltKey = GameController.instance().choiceDifficulty.key;
        string[] skipDifficult = GameController.instance().difficulty.getUnlockDiffLower(currentDifficyltKey);
        List<string> canUseBlocks = new List<string>();
        for (int i = 0; i < skipDifficult.Length; i++)
        {
            canUseBlocks.AddRange(GameController.instance().difficulty.findByKey(skipDifficult[i]).addBlockKey);
        }
        canUseBlocks.AddRange(GameController.instance().gameProgress.getUnlockBlock(currentDifficyltKey));

        canUseBlocks = canUseBlocks.Distinct().ToList();

        allItemsAndAnimals allItems = GameController.instance().allItemAndAnimals;
        allItemsAndAnimals.items[] tempItemList;
        for (int i = 0; i < canUseBlocks.Count; i++)
        {
            item = allItems.getItemByKey(canUseBlocks[i]);
            if (!dictionary.ContainsKey(item.typeBlock))
            {
                tempItemList = allItems._items.Where(x => { return canUseBlocks.Contains(x.key) && x.typeBlock == item.typeBlock; }).ToArray();
                if (tempItemList.Length > 0)
                    dictionary.Add(item.typeBlock, tempItemList);
            }
        }
    }

    /// <summary>
    /// Generates the layout and the target picture for the current house. Per-house arrays
    /// (col_row, countDublicate) are indexed by the visitor's house index. When the index runs past
    /// the end, the last entry is reused. For example, with three entries and house index 5, entry
    /// 2 is used.
    /// </summary>
    public void generateLvl(levelsBd.lvlStuct level)
    {
        GenerateBuild genbuild = new GenerateBuild();
        Dictionary<string, allItemsAndAnimals.items[]> tempdict = new Dictionary<string, allItemsAndAnimals.items[]>();
        fillDictionary(ref tempdict);
        levelsBd.pairNum sizeMap;
        if (level.col_row.Length <= visitor.getHouseIndex())
        {
            sizeMap = level.col_row[level.col_row.Length-1];
        }
        else {
            sizeMap = level.col_row[visitor.getHouseIndex()];
        }
        int countDublicate = 0;
        if (level.countDublicate.Length <= visitor.getHouseIndex())
        {
            countDublicate = level.countDublicate[level.countDublicate.Length - 1];
        }
        else
        {
            countDublicate = level.countDublicate[visitor.getHouseIndex()];
        }
        generateBlocks = genbuild.generate(tempdict,sizeMap.num1, sizeMap.num2, countDublicate);
        // The grid is created from the same size that was passed to the generator, so gridsCell
        // and generateBlocks have matching dimensions and can share indices i, j.
        gridController.CreateGrid(sizeMap.num1, sizeMap.num2);
        gridController.fillEmptyCell(generateBlocks);

        allItemsAndAnimals.items item;
        for (int i = 0; i < gridController.gridsCell.GetLength(0); i++)
        {
            for (int j = 0; j < gridController.gridsCell.GetLength(1); j++)
            {

                GameObject tempCell = gridController.gridsCell[i, j];

                cellInfo cellGridInfo = tempCell.GetComponent<cellInfo>();

                levelsBd.pairNum number = generateBlocks[i, j].CellIndexNum;
                cellGridInfo.setIndex(number.num1, number.num2);
                cellGridInfo.setNameBlock(generateBlocks[i, j].blockKey);
                {
                    int width = 0, height = 0;
                    // getSizeGenerateZone takes (col, row) and returns (width, height); setSize
                    // takes (height, width).
                    if (getSizeGenerateZone(cellGridInfo.getStartCol(), cellGridInfo.getStartRow(), out width, out height))
                    {
                        cellGridInfo.setSize(height, width);
                    }
                    else {
                        Debug.LogError("Error: size not found! info:"+cellGridInfo.getNameBlock());
                    }
                }
                // Only the anchor cell of each block places an image, so a block spanning several
                // cells is drawn once.
                if (generateBlocks[i, j].CellIndexNum.num1 == i && generateBlocks[i, j].CellIndexNum.num2 == j)
                {
                    string nameItem = generateBlocks[i, j].blockKey;
                    item = GameController.instance().allItemAndAnimals.getItemByKey(nameItem);
                    setPositionItem(item, tempCell, visitor.gettipsPlaceContent(), generateBlocks[i, j].left);
                }

            }

        }
        {
            Vector3 startPos = visitor.gettipsPlaceContent().GetComponent<RectTransform>().localPosition;
            Rect visitorParentPos = visitor.gettipsPlaceContent().transform.parent.GetComponent<RectTransform>().rect;
            
            float defHeight = gridController.gridsCell.GetLength(0)* gridController.getHeightCell();
            float defWidth = gridController.gridsCell.GetLength(1) * gridController.getwidthCell();
            float scaleHeight = 1, scaleWidth = 1;
            if (defHeight + offsetHeight > visitorParentPos.height)
            {
                scaleHeight = visitorParentPos.height / (defHeight + offsetHeight);
            }
            if (defWidth + offsetWidth > visitorParentPos.width)
            {
                scaleWidth = visitorParentPos.width / (defWidth + offsetWidth);
            }
            scaleWidth = Math.Min(scaleWidth, scaleHeight);
            visitor.gettipsPlaceContent().GetComponent<RectTransform>().localScale = new Vector2(scaleWidth, scaleWidth);
            // Shifts the scaled picture left by half its scaled width so it is centred on x, for
            // example -0.769 * 150 ≈ -115.4. The original y and z are kept.
            float desX = scaleWidth * (-(float)(gridController.gridsCell.GetLength(1) * gridController.getwidthCell() / 2.0));
            visitor.gettipsPlaceContent().GetComponent<RectTransform>().localPosition = new Vector3(desX, startPos.y, startPos.z);

        }
    }

    /// <summary>
    /// Width counts the cells in the anchor's row, from indexCol rightwards, whose anchor is
    /// (indexRow, indexCol). Height counts the cells in the anchor's column, from indexRow upwards,
    /// with that anchor. A 2×2 block anchored at (1,2) gives width 2 and height 2. A cell that is
    /// not its own anchor gives 0, and the method returns false.
    /// </summary>
    private Boolean getSizeGenerateZone(int indexCol, int indexRow,out int width, out int height)
    {
        int widthGen = 0, heightGen = 0;
        for (int j = indexCol; j < generateBlocks.GetLength(1); j++)
        {
            if (generateBlocks[indexRow, j].CellIndexNum.num1 == indexRow
                && generateBlocks[indexRow, j].CellIndexNum.num2 == indexCol)
            {
                widthGen++;
            }
        }

        for (int i = indexRow; i < generateBlocks.GetLength(0); i++)
        {
            if (generateBlocks[i, indexCol].CellIndexNum.num1 == indexRow
                && generateBlocks[i, indexCol].CellIndexNum.num2 == indexCol)
            {
                heightGen++;
            }
        }
        width = widthGen;
        height = heightGen;
        return width != 0 && height != 0;
    }

    /// <summary>
    /// Coroutine that delays proc by the given seconds of scaled time.
    /// </summary>
    private IEnumerator wait(float sec, Action proc)
    {
        yield return new WaitForSeconds(sec);
        proc();
    }

    /// <summary>
    /// Turns on raycasts on the cover pane while the success animation plays, then turns them off
    /// again only on the next-house path. Random.Next uses an exclusive upper bound, so every win
    /// sound can be picked.
    /// </summary>
    public void onBuildingIsTrue()
    {
        rayCastPane.raycastTarget = true;

        MusicSoundController.current.PlaySound(visitor.getPathSoundWin()[rand.Next(0, visitor.getPathSoundWin().Length)], true);
        visitor.rotateHead();
        visitor.setHappyView();
        particleStar.SetActive(true);
        // After 1.5 seconds, the last house wins the level. Any other house advances the picture
        // and rebuilds through showtapNextBuild.
        StartCoroutine(wait(1.5f, () =>
        {
            if (visitor.isLastHouse())
            {
                WinLevel();
                visitor.NextHousePicture();
            }
            else
            {
                visitor.NextHousePicture();
                visitor.setHappyView();
                rayCastPane.raycastTarget = false;
                showtapNextBuild();
            }
            particleStar.SetActive(false);
            
        }));
    }
    
    public void onSetCorrectPosition() {
        visitor.happySec(happySec);
    }
    /// <summary>
    /// Both the medium and hard preference values being non-zero, or a premium state, shows the
    /// exit window as a non-leave panel. Otherwise the lose window is shown. Either way the level
    /// is stored in progress as not passed.
    /// </summary>
    public void onWrongPositrion() {
        if ((PlayerPrefs.GetInt("medium") != 0 && PlayerPrefs.GetInt("hard") != 0) || GlobalController.current.isPremium())
        {
            GameObject thisPref = Instantiate(exitWindow);
            thisPref.transform.SetParent(parentWindow.transform, false);
            thisPref.GetComponent<loseWindow>().setAsLeavePanel(false);

        }
        else {
            GameObject loseOpjecr = Instantiate(loseWindowPref, parentWindow.transform);
            loseWindow thisLoseObject = loseOpjecr.GetComponent<loseWindow>();
            thisLoseObject.setAsLeavePanel(false);
        }


        GameController.instance().gameProgress.addLvlToProgress(levelStruct.lvlKey,false);
        visitor.setSadView();
        {
            // A local Random seeded from the current millisecond; within this block it hides the
            // rand field.
            System.Random rand = new System.Random(DateTime.Now.Millisecond);
            MusicSoundController.current.PlaySound(MusicSoundController.current.crySound[rand.Next(0, MusicSoundController.current.crySound.Length)], false);
        }
    }
    /// <summary>
    /// Creates the item image at the cell's position inside the tips place. A right-facing item is
    /// mirrored by negating the X scale and moved right by its own width. An item narrower than the
    /// cell is then moved right by half the difference, for example 100 - 60 = 40, giving +20.
    /// </summary>
    private void setPositionItem(allItemsAndAnimals.items item, GameObject cell, GameObject parent, Boolean leftDirection)
    {
        GameObject obj = Instantiate(gridController.blocksItemPrefab);
        obj.name = item.pathImg;
        obj.GetComponent<Image>().sprite = Resources.Load<Sprite>(item.pathImg);
        float width;
        obj.GetComponent<Image>().SetNativeSize();
        obj.transform.SetParent(parent.transform, false);
        obj.transform.localPosition = cell.transform.localPosition;

        Rect objrect = obj.GetComponent<RectTransform>().rect;
        width = objrect.width;
        float defwidth = cell.GetComponent<RectTransform>().rect.width;

        if (!leftDirection)
        {
            Vector3 scale = obj.transform.localScale;
            scale.x *= -1;
            obj.transform.localScale = scale;
            obj.transform.localPosition = new Vector2(obj.transform.localPosition.x + width, obj.transform.localPosition.y);
        }
        if (width < defwidth)
        {
            obj.transform.localPosition = new Vector2(obj.transform.localPosition.x + (defwidth - width) / 2, obj.transform.localPosition.y);
        }

    }

    /// <summary>
    /// add empty blocks to bottom scroll view.
    /// </summary>
    private GenerateBuild.elementBlock[] addEmptyBlocks(GenerateBuild.elementBlock[] trueItemOneType, int countAllItem, string typeName) {
        string currentDifficyltKey = GameController.instance().choiceDifficulty.key;
        string[] skipDifficult = GameController.instance().difficulty.getUnlockDiffLower(currentDifficyltKey);
        //find stairs
        for (int i = 0; i < trueItemOneType.Length; i++)
        {
            if (trueItemOneType[i].type== "stairs")
            {
                if (!trueItemOneType[i].left)
                {
                    Debug.LogError("stairs right");
                }
            }
        }



        // Same allowed-key set as in fillDictionary, but without removing duplicates; Contains
        // below does not need it.
        List<string> canUseBlocks = GameController.instance().gameProgress.getUnlockBlock(currentDifficyltKey).ToList<string>();
        for (int i = 0; i < skipDifficult.Length; i++)
        {
            canUseBlocks.AddRange(GameController.instance().difficulty.findByKey(skipDifficult[i]).addBlockKey);
        }

        allItemsAndAnimals.items[] itemsUnlock = GameController.instance().allItemAndAnimals._items
           .Where(x => { return canUseBlocks.Contains(x.key) && x.typeBlock == typeName; })
           .ToArray();

        // Allowed items of this type that are not already among the blocks passed in. These become
        // extra choices in the tab.
        allItemsAndAnimals.items[] temporaryItems = itemsUnlock.
            Where(x => {
                return !trueItemOneType.Any (y => {
                    return y.blockKey == x.key;
                    }
                );
            }).ToArray();
        int countNeedItem = temporaryItems.Length;

        //flip items
        allItemsAndAnimals.items[] itemsFlip = itemsUnlock
                                    .Where(x => { return x.direction == "lr" && x.typeBlock == typeName; }).ToArray();
        for (int i = 0; i < itemsFlip.Length; i++)
        {
            if (itemsUnlock.Contains(itemsFlip[i]))
            {
                GenerateBuild.elementBlock trueGenBlock = trueItemOneType.FirstOrDefault(x => { return x.blockKey == itemsFlip[i].key; });
                if (!trueGenBlock.Equals(default(GenerateBuild.elementBlock)))
                {
                    itemsFlip[i].direction = !trueGenBlock.left ? "left" : "right";
                }
                else {
                    itemsFlip[i].direction = "right";
                }
            }
        }
        // Union removes duplicates between the non-built items and the flip items. New elements
        // get anchor (-1,-1), which marks them as not part of the layout. They face left unless
        // their direction is "right".
        itemsUnlock = temporaryItems.Union(itemsFlip).ToArray();
        GenerateBuild.elementBlock[] elementBlocks = new GenerateBuild.elementBlock[itemsUnlock.Length];
        for (int i = 0; i < itemsUnlock.Length; i++)
        {
            elementBlocks[i] = new GenerateBuild.elementBlock(itemsUnlock[i].key,
                new levelsBd.pairNum(-1, -1), typeName, itemsUnlock[i].direction!= "right");
        }
        
        // The real blocks come first in the union, and the result is sorted by key, so real and
        // extra blocks are mixed in the tab.
        elementBlocks = trueItemOneType.Union(elementBlocks).OrderBy(x=>x.blockKey).ToArray();
        return elementBlocks;
    }

    /// <summary>
    /// Clearing the grid and the tips place before generateLvl keeps the old house from staying
    /// under the new one. The scroll is refilled only after generateBlocks holds the new layout.
    /// </summary>
    private void recreateBuild(levelsBd.lvlStuct lvl, Boolean first)
    {
        gridController.clearGrid();
        visitor.clearTipsPlace();

        generateLvl(lvl);

        fillTitemsScroll.clearAllContent();
        //=> col
        GenerateBuild.elementBlock[] generateElements = GenerateBuild.getByType(generateBlocks, "roof");
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "roof");
        fillTitemsScroll.fillContent(generateElements, "roof");

        //=> col
        generateElements = GenerateBuild.getByType(generateBlocks, "arch");
        // Arch and column share one tab, and wall and window share another. addEmptyBlocks runs
        // once per type, and the second call receives the first call's output, so extra blocks
        // already listed are not added again.
        generateElements = generateElements.Union(GenerateBuild.getByType(generateBlocks, "column")).ToArray();       // col
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "arch");
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "column");
        fillTitemsScroll.fillContent(generateElements, "arch");
        //=> row 
        generateElements = GenerateBuild.getByType(generateBlocks, "door");
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "door");
        fillTitemsScroll.fillContent(generateElements, "door");

        //=> row
        generateElements = GenerateBuild.getByType(generateBlocks, "stairs");
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "stairs");
        fillTitemsScroll.fillContent(generateElements, "stairs");
        //=> main scene
        generateElements = GenerateBuild.getByType(generateBlocks, "wall");
        generateElements = generateElements.Union(GenerateBuild.getByType(generateBlocks, "window")).ToArray();
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "wall");
        generateElements = addEmptyBlocks(generateElements, GameSceneController.COUNT_ITEM_IN_SCROLL, "window");

        fillTitemsScroll.fillContent(generateElements, "wall");

        // The first tab is selected before the scroll refresh.
        fillTitemsScroll.SelectFirstTab();
        fillTitemsScroll.onScrollChange();
        string[] nameAnimals = GameController.instance().gameProgress.getUnlockVisitors(GameController.instance().choiceDifficulty.key);
        // Visitor candidates are the animals unlocked at this difficulty plus those of lower
        // difficulties, without duplicates, and without the animal shown before. This keeps the
        // same visitor from coming twice in a row.
        nameAnimals = nameAnimals.Concat(GameController.instance().difficulty.getLowerAnimalName(GameController.instance().choiceDifficulty.key)).Distinct().Where(x => { return x!= visitor.getNameBeforeAnimal(); }).ToArray();

        int randIndex = 0;
        string nameVisitor;
        // Newly unlocked animals that are also candidates are picked first. Only when none qualify
        // is the choice made from all candidates.
        string[] arr = newItemController.instance().getAnimal().Select(x=> {return x.key; }).Where(y=> { return nameAnimals.Contains(y); }).ToArray();
        if (arr.Length > 0)
        {
            randIndex = rand.Next(0, arr.Length);
            nameVisitor = arr[randIndex];
            Debug.LogError("newItem Animal:" + arr[randIndex]);
        }
        else {
            randIndex= rand.Next(0, nameAnimals.Length);
            nameVisitor = nameAnimals[randIndex];
        }
        visitor.setVisitor(nameVisitor);
        
        // The first build opens the tips straight away. Later builds play the visitor's rotate
        // animation instead, and ChangeBableBuilding is reached through its fifty-percent event.
        if (first)
        {
            visitor.setNormalView();
            visitor.openTips();
        }
        else
        {
            visitor.startRotateVisitorAnimation();
        }
        // Every house starts with the full tip budget. The counter text is shown only in limited
        // mode.
        countCurrTips = countMaxTips;
        if(!isEzLvl)
            visitor.setTipText(localizeObj.instance().getLanguage("countTips"), countMaxTips, countMaxTips);


    }

    private void testPrint(GenerateBuild.elementBlock[,] test) {
        for (int i = test.GetLength(0) - 1; i >= 0; i--)
        {
            string toprint = string.Empty;
            for (int j = 0; j < test.GetLength(1); j++)
                toprint += "\t" + test[i, j].blockKey;
            Debug.LogError(toprint);
        }
    }

    /// <summary>
    /// Hides and shows the configured objects for the unlimited-tips mode.
    /// </summary>
    private void setUnlimTips()
    {
        isEzLvl = true;
        for(int i = 0; i < hideObjects.Length; i++) {
            hideObjects[i].SetActive(false);
        }
        for (int i = 0; i < visibleObjects.Length; i++)
        {
            visibleObjects[i].SetActive(true);
        }
    }

    #endregion
    #region class reactions
    void Start()
    {
        // diffArr is checked for length before index 0 is read. Equals compares the first
        // difficulty with the chosen one.
        if (GameController.instance().difficulty.diffArr.Length > 0 && GameController.instance().difficulty.diffArr[0].Equals(GameController.instance().choiceDifficulty)) {
            setUnlimTips();
        }
        if (!MusicSoundController.current.cicleSoundIsPlay())
        {
            MusicSoundController.current.StartCileSound(new string[] { MusicSoundController.current.GameSceneSound1, MusicSoundController.current.GameSceneSound2 });
        }

        // Assigned before recreateBuild, so any code that reads _instance while the first house is
        // built sees this controller.
        _instance = this;

        rand = new System.Random(DateTime.Now.Millisecond);

        levelStruct = GameController.instance().levelsBd.getLvlByKey(GameController.instance().choiceLvl);
        // countMaxTips follows the same house-index rule as generateLvl, falling back to the last
        // entry, plus the global bonus AppSettings.addTipsToAll.
        if (levelStruct.countTips.Length>visitor.getHouseIndex()) {
            countMaxTips = levelStruct.countTips[visitor.getHouseIndex()]+AppSettings.addTipsToAll;
        }
        else {
            countMaxTips = levelStruct.countTips[levelStruct.countTips.Length - 1]+AppSettings.addTipsToAll;
        }
        visitor.fillPicturesHouses(levelStruct.countHouseBuild);
        visitor.setDayText(localizeObj.instance().getLanguage("day"), levelStruct.lvlKey.lvlnum);
        if (newItemController.instance().existNewItem())
        {
            GameObject thisPref = Instantiate(carContent);
            thisPref.transform.SetParent(parentWindow.transform, false);
        }
        // Subscribed before the first build so that later rotate animations refresh the bubble.
        // The direct call after recreateBuild covers the first house, which opens without
        // rotating.
        visitor.onFiftyPerentRotate += ChangeBableBuilding;

        recreateBuild(levelStruct, true);
        ChangeBableBuilding();
    }

    public void tapToAnimalface()
    {
        // In unlimited mode this branch runs whatever the counter holds, and the counter still
        // goes down.
        if (countCurrTips > 0|| isEzLvl) //is ez
        {
            visitor.openTips();
            visitor.animationSubTip();
            countCurrTips--;
            visitor.setTipText(localizeObj.instance().getLanguage("countTips"), countCurrTips, countMaxTips);
        }
        else
        {
            MusicSoundController.current.PlaySound(MusicSoundController.current.clickLockBtn, false);
        }

    }

    /// <summary>
    /// Opens the exit window as a leave panel, plays the click and go-home sounds, and sets the
    /// visitor to the sad view. No progress is written here.
    /// </summary>
    public void ExitLvl()
    {
        MusicSoundController.current.PlaySound(MusicSoundController.current.clickBtn, false);
        GameObject leaveLvl = Instantiate(exitWindow);
        leaveLvl.transform.SetParent(parentWindow.transform, false);
        loseWindow thisLoseObject = leaveLvl.GetComponent<loseWindow>();
        thisLoseObject.setAsLeavePanel(true);
        MusicSoundController.current.PlaySound(MusicSoundController.current.goToHome, false);
        visitor.setSadView();

    }
    #endregion
}
