/*
 * Generates a house layout as a grid of elementBlock cells, choosing item keys from a dictionary
 * of item arrays keyed by type name. generate runs generateHouse, which fills every row but the
 * top one left to right with types checked by the checkCanPlace methods and then has generateRoof
 * pack roof items into the top row. setDublicateAtOneHouse then rewrites some wall cells so that
 * one wall key repeats. An item wider or taller than one cell is written into every cell it
 * covers, and a null blockKey marks a free cell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class GenerateBuild
{
    /// <summary>
    /// Every cell covered by the same placed item holds the same blockKey, type and CellIndexNum;
    /// fillCell sets CellIndexNum from the item's smallest row and column, so it tells one placed
    /// item from another. A default value has a null blockKey, which the generator reads as an
    /// empty cell.
    /// </summary>
    public struct elementBlock
    {
        public elementBlock(string blockKey, levelsBd.pairNum CellIndexNum, string type, bool left)
        {
            this.blockKey = blockKey;
            this.CellIndexNum = CellIndexNum;
            this.type = type;
            this.left = left;
        }
        public string blockKey;
        public levelsBd.pairNum CellIndexNum;
        public string type;
        //for window stairs
        public bool left;
        public override string ToString()
        {
            return string.Format("blockKey:{0} CellIndexNum:{1} type:{2} left:{3}", blockKey, CellIndexNum, type, left);
        }
    }

    /// <summary>
    /// Static, so it is shared by every GenerateBuild. It holds the array generateHouse filled
    /// last, so in-place edits by setDublicateAtOneHouse show in it. checkDublicateTypePerDay reads
    /// it so the next house avoids a type at the same anchor.
    /// </summary>
    static elementBlock[,] beforeHouse;
    private  System.Random rand;



    /// <summary>
    /// Number of attempts per cell in generateHouse, and of retry passes in generateRoof.
    /// </summary>
    public int countTryInsertMax = 9;
    private string[] top = new string[] { "roof" };
    /// <summary>
    /// Row 0 draws its types from bot and the middle rows draw from mid; the top row is left to
    /// generateRoof.
    /// </summary>
    private string[] mid = new string[] { "window", "arch", "stairs", "wall" };
    private string[] bot = new string[] { "arch", "stairs", "wall", "column", "door" };

    public GenerateBuild()
    {

        rand = new System.Random();

    }
    /// <summary>
    /// Scans in row-major order and keeps the first cell met for each blockKey of the given type. A
    /// multi-cell item, or several placements that share a key, therefore appear once. A null array
    /// is logged and gives an empty array.
    /// </summary>
    public static elementBlock[] getByType(elementBlock[,] arr2, string typeName)
    {
        List<elementBlock> temp = new List<elementBlock>();
        if (arr2 != null)
        {
            for (int p = 0; p < arr2.GetLength(0); p++)
            {
                for (int j = 0; j < arr2.GetLength(1); j++)
                {
                    if (typeName == arr2[p, j].type)
                    {
                        if (!temp.Exists(x=>x.blockKey == arr2[p, j].blockKey))
                        {
                            temp.Add(arr2[p, j]);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("array \"elementBlock[]\" is null");
        }
        return temp.ToArray();
    }
    /// <summary>
    /// countRow includes the top roof row. The new array starts with every blockKey null, so
    /// generateHouse sees every cell as free.
    /// </summary>
    public elementBlock[,] generate(Dictionary<string, allItemsAndAnimals.items[]> useBlockGroupType, int countRow, int countCol, int coundDuplicateAtHouse)
    {
        elementBlock[,] NEW_build = new elementBlock[countRow, countCol];
        generateHouse(ref NEW_build, useBlockGroupType,true);
        setDublicateAtOneHouse(ref NEW_build, useBlockGroupType, coundDuplicateAtHouse);
        return NEW_build;
    }
    /// <summary>
    /// Edits the list in place, dropping types that have no key in useBlockGroupType or that map to
    /// an empty array. The random picks in generateHouse then only land on types that have items.
    /// </summary>
    void delEmptyTypeInList(Dictionary<string, allItemsAndAnimals.items[]> useBlockGroupType, List<string> withoutEmpty)
    {
        withoutEmpty.RemoveAll(x => !useBlockGroupType.ContainsKey(x));
        for (int i = withoutEmpty.Count - 1; i >= 0; i--)
        {
            if (!useBlockGroupType.ContainsKey(withoutEmpty[i]))
            {
                withoutEmpty.Remove(withoutEmpty[i]);
            }
            else
            {
                if (useBlockGroupType[withoutEmpty[i]].Length == 0)
                {
                    withoutEmpty.Remove(withoutEmpty[i]);
                }
            }
        }
    }
    /// <summary>
    /// Rewrites cells in place so that the most-used wall key reaches coundDublicate + 1
    /// placements. Placements are counted once per distinct CellIndexNum, not per cell. Example:
    /// coundDublicate 2 gives a target of 3; if the top wall key has 1 placement, countChange is 2,
    /// and the first two wall cells with another key, met row by row, take that key.
    /// </summary>
    public void setDublicateAtOneHouse(ref elementBlock[,] layer, Dictionary<string, allItemsAndAnimals.items[]> useBlockGroupType, int coundDublicate)
    {
        coundDublicate += 1;
        List<elementBlock> elementBlocks = new List<elementBlock>();
        for (int i = 0; i < layer.GetLength(0); i++)
        {
            for (int j = 0; j < layer.GetLength(1); j++)
            {
                var curPairNum = layer[i, j].CellIndexNum;
                if (elementBlocks.All(x => x.CellIndexNum != curPairNum))
                {
                    elementBlocks.Add(layer[i, j]);
                }
            }
        }



        // Counts wall items per blockKey. A house without walls has nothing to repeat.
        var wallCounts = from a in elementBlocks where a.type == "wall" group a by a.blockKey into g select new KeyValuePair<string, int>(g.Key, g.Count());
        var sortedWallCounts = wallCounts.OrderByDescending(x => x.Value).ToArray();
        if (sortedWallCounts.Length == 0)
        {
            return;
        }
        var res = sortedWallCounts.First();
        var maxTypeElement = elementBlocks.First(y => y.blockKey == res.Key);
        Debug.LogError("res:"+res.Key+" "+res.Value+ " cound doplicate:"+ coundDublicate + "maxTypeElement:"+ maxTypeElement);
        if (res.Value < coundDublicate)
        {
            //отобрать блоки другого типа и поменять часть из них
            //это будут кандидаты на замену
            var onlyOther = elementBlocks.Where(x => x.blockKey != maxTypeElement.blockKey && x.type == maxTypeElement.type).ToArray();
            int countChange = coundDublicate - res.Value;
            Debug.LogError("count change:"+countChange+"onlyOther:"+onlyOther.Length);
            // Only blockKey is rewritten, so CellIndexNum still holds the old item's anchor.
            // countChange drops once per cell rewritten.
            for (int i = 0; i < layer.GetLength(0); i++)
            {
                for (int j = 0; j < layer.GetLength(1); j++)
                {
                    if (layer[i, j].blockKey != maxTypeElement.blockKey && layer[i, j].type == maxTypeElement.type)
                    {
                        Debug.LogError("change block (duplicate) otherlength:"+onlyOther +" this:" + maxTypeElement.blockKey + " to "+ maxTypeElement.blockKey);
                        layer[i, j].blockKey = maxTypeElement.blockKey;
                        countChange -= 1;
                    }
                    if(countChange == 0)
                    {
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// For each free cell, up to countTryInsertMax tries pick a type and an item. A pick is
    /// rejected if the previous house had that type anchored here or if its checkCanPlace rule
    /// fails, and a rejected type is dropped from the list. An accepted item is written over its
    /// width and height, and the column jumps past it. When useNewItem is true, items from
    /// newItemController are offered first until one is placed. Requires "wall" and "roof" keys in
    /// useBlockGroupType.
    /// </summary>
    public void generateHouse(ref elementBlock[,] layer, Dictionary<string, allItemsAndAnimals.items[]> useBlockGroupType, bool useNewItem)
    {
        bool oldMode = !useNewItem;
        bool toLeft = true;
        bool canUsed = true;
        for (int row = 0; row < layer.GetLength(0) - 1; row++)
        {
            List<string> CreateList;
            if (row == 0)
            {
                CreateList = bot.ToList();
            }
            else
            {
                CreateList = mid.ToList();
            }
            delEmptyTypeInList(useBlockGroupType, CreateList);

            for (int col = 0; col < layer.GetLength(1); col++)
            {
                int countTry = 0;
                bool canUsedItem = false;
                // currentList is the same List object as CreateList, so a type removed after a
                // failed try stays out for the rest of this row.
                var currentList = CreateList;// list for current try insert item
                // A non-null key means an item placed earlier, from a lower row or a column to the
                // left, already covers this cell.
                if (layer[row, col].blockKey != null)
                {
                    continue;
                }
                string currentType;
                allItemsAndAnimals.items currentMainItem;
                while (countTryInsertMax > countTry && !canUsedItem)
                {

                    bool inNewItemContoller = false;
                    if (oldMode==false)
                    {
                        // Takes the first newItemController item whose typeBlock is still allowed
                        // in this row. A default struct means none fits, and a random type and
                        // item are drawn instead.
                        allItemsAndAnimals.items temp = newItemController.instance().getItem().FirstOrDefault(x => currentList.Contains(x.typeBlock));
                        if (!temp.Equals(default(allItemsAndAnimals.items)))
                        {
                            currentType = temp.typeBlock;
                            currentMainItem = newItemController.instance().getItem().FirstOrDefault(x=>x.typeBlock== currentType);
                            inNewItemContoller = true;
                            Debug.LogError("new item not null"+ currentMainItem.key);
                        }
                        else
                        {
                            currentType=currentList[rand.Next(0, currentList.Count)];
                            currentMainItem = useBlockGroupType[currentType][rand.Next(0, useBlockGroupType[currentType].Length)];
                            inNewItemContoller = false;
                        }
                    }
                    else
                    {
                        currentType = currentList[rand.Next(0, currentList.Count)];
                        currentMainItem = useBlockGroupType[currentType][rand.Next(0, useBlockGroupType[currentType].Length)];
                    }
                    // compare duplicateType
                    canUsedItem = !checkDublicateTypePerDay(row, col, currentType);

                    if (canUsedItem && currentType!=null)
                    {


                        switch (currentType)
                        {
                            case "window":

                                canUsedItem = checkCanPlaceWindow(layer, col, row, ref toLeft, ref canUsed);
                                break;
                            case "stairs":

                                // Stairs are first written from this row up to the top row of the
                                // layer, so the empty run that generateRoof measures starts beside
                                // them. The generic fillCell below then writes the lower rows
                                // again.
                                canUsedItem=checkCanPlaceStairs(layer, col, row, currentMainItem,ref toLeft, ref canUsed);

                                if (canUsedItem)
                                {
                                    fillCell(currentMainItem, //left width height
                                       col,
                                       row,
                                       col+currentMainItem.width,
                                       layer.GetLength(0),
                                       ref layer,
                                       toLeft);
                                }
                                break;

                            case "wall":
                                canUsedItem = checkCanPlaceWall(layer, col, row, ref toLeft, ref canUsed);
                                break;
                            case "arch":


                                canUsedItem = checkCanPlaceArc(layer, col, row, currentMainItem.width, currentMainItem.hight, ref toLeft,ref canUsed);
                                break;
                            case "column":
                                canUsedItem = checkCanPlaceColumn(layer, col, row, ref toLeft, ref canUsed);
                                break;
                            case "door":
                                canUsedItem = checkCanPlaceDoor(layer, col, row, ref toLeft, ref canUsed);
                                break;
                            default:

                                break;
                        }
                    }


                    if (canUsedItem)
                    {
                        if (inNewItemContoller)
                        {
                            oldMode = true;
                        }

                        // fillCell indexes past the array when the item overruns the layer. The
                        // resulting exception is caught and logged, and the cells written before
                        // it stay.
                        try
                        {
                            fillCell(currentMainItem, //left width height
                                        col,
                                        row,
                                        col + currentMainItem.width,
                                        row + currentMainItem.hight,
                                        ref layer,
                                        toLeft);
                        }
                        catch (Exception)
                        {
                            Debug.LogError("out of range: p:"+ col + " k "+ row+ "  w:" + currentMainItem.width+ " h" + currentMainItem.hight +" colId:" +col+" rowId:"+row + " :"+ currentMainItem.key);
                        }
                        // Moves to the item's last column, and the for loop's col++ then steps
                        // past it. Example: width 3 at col 1 gives col 3, so the next cell checked
                        // is col 4.
                        col = col + (currentMainItem.width - 1);

                    }
                    else
                    {
                        currentList.Remove(currentType);
                    }
                    countTry++;
                }
                // Reached after countTryInsertMax tries; a random wall item is written into this
                // single cell.
                if (countTry == countTryInsertMax)
                {
                    currentType = "wall";
                    currentMainItem = useBlockGroupType[currentType][rand.Next(0, useBlockGroupType[currentType].Length)];
                    layer[row, col] = new elementBlock(
                        currentMainItem.key,
                        new levelsBd.pairNum(row, col),
                        currentType,
                        toLeft
                        );

                    Debug.Log("Could not find a Item. Out attempt. rowId:"+ row + " colId:"+ col);

                }

            }

        }
        generateRoof(ref layer, useBlockGroupType);
        beforeHouse = layer;
    }
    /// <summary>
    /// Writes rows yMin..yMax-1 and columns xMin..xMax-1, since xMax and yMax are exclusive. Every
    /// cell written gets the anchor (yMin, xMin). A rectangle that is too large is logged, and the
    /// indexing then throws.
    /// </summary>
    void fillCell(allItemsAndAnimals.items items, int xMin, int yMin, int xMax, int yMax, ref elementBlock[,] layer, bool leftDirection)
    {
        if (layer.GetLength(0) < yMax || layer.GetLength(1) < xMax)
        {
            Debug.LogError(string.Empty);
        }
        for (int k = xMin; k < xMax; k++)
        {
            for (int p = yMin; p < yMax; p++)
            {
                layer[p, k] = new elementBlock(
                items.key,
                new levelsBd.pairNum(yMin, xMin),
                items.typeBlock,
                leftDirection
                );
            }
        }
    }
    /// <summary>
    /// Finds the first empty top-row cell and counts the empty cells from it up to the first filled
    /// one. It then chooses roof widths that sum to that run. A used width stays in the draw list,
    /// so it can repeat. If the list runs dry short of the target, the largest chosen width is
    /// banned and removed, and the pass repeats. Example: a run of 5 with widths 2 and 3 can take
    /// 3, drop 3 when a second one would make 6 &gt; 5, then take 2 to reach 5.
    /// </summary>
    void generateRoof(ref elementBlock[,] layer, Dictionary<string, allItemsAndAnimals.items[]> useBlockGroupType)
    {
        int cuntWidth = 0;
        int index = 0;
        int cuntTryCreate = 0;
        List<allItemsAndAnimals.items> roofItems = useBlockGroupType["roof"].ToList();
        List<int> badRoof = new List<int>();
        List<int> normalWidthRoof = new List<int>();
        int cellCountRoof = 0;
        int firstColRoof = 0;
        bool firstColFind = true;
        for (int i = 0; i < layer.GetLength(1); i++)
        {//найти сколько пустых сёл для крыши
            if (!firstColFind)
            {
                if (layer[layer.GetLength(0) - 1, i].blockKey == null)
                {
                    cellCountRoof += 1;
                }
                else
                {
                    break;
                }
            }
            else
            {
                if (layer[layer.GetLength(0) - 1, i].blockKey == null)
                {
                    firstColFind = false;
                    firstColRoof = i;
                    cellCountRoof += 1;
                }
            }
        }

        // A run of 0 or 1 empty cells gets no roof.
        if (cellCountRoof > 1)
        {
            while (countTryInsertMax > cuntTryCreate)
            {
                List<int> widthList = roofItems.Select(x => x.width).ToList();
                while (widthList.Count > 0 && cuntWidth != cellCountRoof)
                {
                    index = rand.Next(0, widthList.Count);
                    // Remove deletes one occurrence of the value, so items that share a width each
                    // need their own rejection.
                    if (cuntWidth + widthList[index] > cellCountRoof || badRoof.Contains(widthList[index]))
                    {
                        widthList.Remove(widthList[index]);
                    }
                    else
                    {
                        normalWidthRoof.Add(widthList[index]);
                        cuntWidth += widthList[index];
                    }
                }
                // An empty list with the exact sum also ends the search; only a shortfall bans a
                // width and retries.
                if (widthList.Count == 0 )
                {
                    if (cuntWidth != cellCountRoof)
                    {
                        if (useBlockGroupType["roof"].Length!=0 && normalWidthRoof.Count != 0)
                        {
                            int indexOfMax = 0;
                            for (int i = 0; i < normalWidthRoof.Count; i++)
                            {
                                if (normalWidthRoof[i] > normalWidthRoof[indexOfMax])
                                {
                                    indexOfMax = i;
                                }
                            }
                            cuntWidth -= normalWidthRoof[indexOfMax];
                            badRoof.Add(normalWidthRoof[indexOfMax]);
                            normalWidthRoof.Remove(normalWidthRoof[indexOfMax]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
                cuntTryCreate++;
            }

            //fill roof by sizes
            int xInsert = firstColRoof;
            for (int i = 0; i < normalWidthRoof.Count; i++)
            {
                // Picks a random roof item of that width. When no exact fill was found, the cells
                // past the chosen widths stay empty.
                allItemsAndAnimals.items[] temp = roofItems.Where(x => x.width == normalWidthRoof[i]).ToArray();
                var roofItem = temp[rand.Next(0,temp.Length)];
                for (int k = 0; k < roofItem.width; k++)
                {
                    layer[layer.GetLength(0) - 1, xInsert + k] = new GenerateBuild.elementBlock
                        (
                        roofItem.key,
                        new levelsBd.pairNum(layer.GetLength(0) - 1, xInsert),
                        roofItem.typeBlock,
                        true
                        );
                }

                xInsert += roofItem.width;
            }
        }
        else
        {
            Debug.LogError("roff not set. house is small");
        }
    }
    /// <summary>
    /// Looks only at row posRow of the previous layout for a cell whose CellIndexNum equals
    /// (posRow, posCol) and whose type matches. A first house, or a previous one with fewer rows,
    /// never matches.
    /// </summary>
    bool checkDublicateTypePerDay(int posRow,int posCol,string typeBlock)
    {
        if (typeBlock == "roof" || typeBlock == "wall")
        {
            return false;
        }
            if (beforeHouse != null)
            {
                if (beforeHouse.GetLength(0) > posRow)
                {
                    for (int i = 0; i < beforeHouse.GetLength(1); i++)
                    {
                        elementBlock target = beforeHouse[posRow, i];
                        if (target.CellIndexNum.num1 == posRow && target.CellIndexNum.num2 == posCol && target.type == typeBlock)
                        {
                        return true;
                        }
                    }
                }
            }
            return false;
    }

    #region check can place
    /// <summary>
    /// Refused on row 0 and on the top row, and when the cell below has the key "stairs" or an
    /// empty-string key.
    /// </summary>
    public bool checkCanPlaceWindow(elementBlock[,] layer, int indexX, int indexY, ref bool leftDirection, ref bool canUsed)
    {

        if (indexY == 0 || indexY == layer.GetLength(0) - 1)
        {
            return false;
        }
        if (layer[indexY - 1, indexX].blockKey == "stairs")
        {
            return false;
        }
        if (layer[indexY - 1, indexX].blockKey == string.Empty)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// "left" items pass only while leftDirection is true and "right" items only while it is false;
    /// "lr" and any other value always pass.
    /// </summary>
    public bool checkLeftRight(allItemsAndAnimals.items item, ref bool leftDirection)
    {
        switch (item.direction)
        {
            
            case "left":
                return leftDirection;
            case "right":
                return !leftDirection;
            case "lr":
                return true;
            default:
                {
                    return true;
                }
        }
    }
    /// <summary>
    /// Allowed only on row 0 of a layer with at least 5 columns: at column 0 facing left, or at the
    /// second-to-last column facing right. The right-hand slot needs at least 7 columns and a last
    /// row-0 cell that is not a column or a door; for example, 8 columns gives that slot at column
    /// 6. leftDirection is set before the item's own direction is checked.
    /// </summary>
    public bool checkCanPlaceStairs(elementBlock[,] layer, int indexX, int indexY, allItemsAndAnimals.items item, ref bool leftDirection, ref bool canUsed)
    {
        Debug.LogError("indexX:"+indexX+" indexY:"+ indexY);
        if (layer.GetLength(1)<5)
        {
            canUsed = false;
            return false;
        }
        if (indexY!=0)
        {
            return false;
        }
        if (indexX == 0 )
        {
            leftDirection = true;
            return checkLeftRight(item, ref leftDirection);
        }
        if (indexX == layer.GetLength(1)-2 )
        {
            if (layer.GetLength(1) < 7)
            {
                return false;
            }
            if (layer[0, layer.GetLength(1) - 1].type == "column" || layer[0, layer.GetLength(1) - 1].type == "door")
            {
                return false;
            }
            leftDirection = false;
            return checkLeftRight(item, ref leftDirection);
        }


        return false;
    }
    /// <summary>
    /// Accepts only the top row, and only when the item ends before the last column. Example: 6
    /// columns, indexX 2 and width 3 gives 5 &lt; 6, which passes; width 4 gives 6, which fails.
    /// </summary>
    public bool checkCanPlaceRoof(elementBlock[,] layer, int indexX, int indexY, int width, int hight, ref bool leftDirection, ref bool canUsed)
    {
        
        Debug.LogError("w+X:"+width+ indexX);
        Debug.LogError("length:" + layer.GetLength(1));
        if (indexY < layer.GetLength(0) - 1 || layer[indexY-1, indexX].blockKey == string.Empty)
        {

            return false;
        }
        if (width + indexX >= layer.GetLength(1))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// With fewer than 5 columns it clears canUsed and refuses. Otherwise it accepts on row 0 when
    /// indexX + width fits; for example, 6 columns, indexX 3 and width 3 fits exactly.
    /// </summary>
    public bool checkCanPlaceArc(elementBlock[,] layer, int indexX, int indexY, int width, int height, ref bool leftDirection, ref bool canUsed)
    {

        if (layer.GetLength(1) < 5)
        {
            canUsed = false;
            return false;
        }

        if (indexY == 0 && indexX + width <= layer.GetLength(1))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Needs more than 2 rows and row 0, and refuses when a door or a column is directly to the
    /// left.
    /// </summary>
    public bool checkCanPlaceDoor(elementBlock[,] layer, int indexX, int indexY, ref bool leftDirection, ref bool canUsed)
    {
        if (layer.GetLength(0) <= 2)
        {
            return false;
        }

        if (indexY != 0)
        {
            return false;
        }
        if (indexX != 0)
        {
            if (layer[indexY, indexX - 1].type == "door" || layer[indexY, indexX - 1].type == "column")
            {
                return false;
            }
        }


        return true;
    }
    /// <summary>
    /// Needs more than 2 rows and allows any row. It always accepts at column 0; otherwise the left
    /// neighbour must not be a door, column or stairs.
    /// </summary>
    public bool checkCanPlaceColumn(elementBlock[,] layer, int indexX, int indexY, ref bool leftDirection, ref bool canUsed)
    {
        if (layer.GetLength(0) <= 2)
        {
            return false;
        }
        if (indexX == 0)
        {
            return true;
        }
        if (layer[indexY, indexX - 1].type != "door" && layer[indexY, indexX - 1].type != "column" && layer[indexY, indexX - 1].type != "stairs")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Always accepts, and wall is also exempt from the duplicate check, so a drawn wall is always
    /// placed.
    /// </summary>
    public bool checkCanPlaceWall(elementBlock[,] layer, int indexX, int indexY, ref bool leftDirection, ref bool canUsed)
    {
        return true;
    }

    #endregion
}
