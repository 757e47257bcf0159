/*
 * Builds a UI grid of cell prefab copies under parentForChild and keeps mapBuild, one bool per
 * cell that is true once the cell is taken. CreateGrid(int, int) must run first, because
 * RecteateGrid allocates gridsCell and mapBuild, which the other methods read. Items are snapped
 * to the nearest cell by getPositionAlignToCell, tested with isColisionMapBuld and recorded with
 * fillMapBuld, which reports when no free cell is left. fillEmptyCell marks template cells without
 * a key as taken, so they count as filled in that report.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridController : MonoBehaviour
{
    [SerializeField] private int countRow = 5;
    [SerializeField] private int countCol = 5;
    [SerializeField] private float heightCell;
    [SerializeField] private float widthCell;
    [SerializeField] private bool createAsRect;
    public GameObject blocksItemPrefab;
    [SerializeField] private GameObject cellPrefab;
    public GameObject parentForChild;
    public GameObject[,] gridsCell;
    public bool[,] mapBuild;
    public  float getwidthCell()
    {
       return widthCell;
    }
    public float getHeightCell()
    {
        return heightCell;
    }
    public bool isFillThisCell(int row,int column)
    {
        return mapBuild[row, column];
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the second logged count still includes
    /// these children.
    /// </summary>
    public void clearGrid()
    {
        Debug.LogError("countChild:" + parentForChild.transform.childCount);
        foreach (Transform item in parentForChild.transform)
        {
            Destroy(item.gameObject);
        }
        Debug.LogError("countChild2:" + parentForChild.transform.childCount);

    }
    /// <summary>
    /// Any part outside the map counts as a collision. Example: 5 columns, indexInsertCol 3 and
    /// itemWidth 3 give 6 &gt; 5, so it returns true before any cell is read.
    /// </summary>
    public bool isColisionMapBuld(int indexInsertRow, int indexInsertCol, int itemWidth, int itemHeight) //столкновения с картой постройки
    {
        if (indexInsertCol + itemWidth > mapBuild.GetLength(1) || indexInsertRow + itemHeight > mapBuild.GetLength(0))
        {
            return true;
        }

        for (int i = indexInsertRow; i < indexInsertRow + itemHeight; i++)
        {
            for (int j = indexInsertCol; j < indexInsertCol + itemWidth; j++)
            {
                if (mapBuild[i, j])
                {
                    return true;
                }
            }
        }
        return false;
    }
    public float getwhidthHouse()
    {
        return countCol * widthCell;
    }
    public float getHeightHouse()
    {
        return countRow * heightCell;
    }
    /// <summary>
    /// Marks the rectangle without a bounds check, then returns true only if every cell of mapBuild
    /// is true.
    /// </summary>
    public bool fillMapBuld(int startIndexRow, int startIndexCol, int widthItem, int heightItem)
    {
        for (int i = startIndexRow; i < startIndexRow + heightItem; i++)
        {
            for (int j = startIndexCol; j < startIndexCol + widthItem; j++)
            {
                mapBuild[i, j] = true;
            }
        }

        for (int i = 0; i < mapBuild.GetLength(0); i++)
        {
            for (int j = 0; j < mapBuild.GetLength(1); j++)
            {
                if (mapBuild[i, j] == false)
                {
                    return false;
                }
            }
        }
        return true; //когда заспасано на карте все блоки, то постройка готова
    }

    /// <summary>
    /// outOfrange is set when the object reaches more than one cell past any edge of the root,
    /// measured with the size of the cellInfo passed in. The nearest cell by local-position
    /// distance then replaces cellInfo and sets realRowCell and realCollCell. On a tie, the first
    /// cell in row-major order is kept.
    /// </summary>
    public Vector2 getPositionAlignToCell(GameObject targetObj, ref cellInfo cellInfo, ref int realRowCell, ref int realCollCell, ref bool outOfrange)
    {
        Vector2 targetPosition = Vector2.zero;
        outOfrange = false;
        var root = gridsCell[0, 0].transform.parent.gameObject;
        var sizeRoot = root.GetComponent<RectTransform>().rect.size;
        if (targetObj.transform.localPosition.x < -widthCell)
        {
            outOfrange = true;
        }
        if (targetObj.transform.localPosition.x + widthCell * cellInfo.getWidth() > sizeRoot.x + widthCell)
        {
            outOfrange = true;
        }
        if (targetObj.transform.localPosition.y + cellInfo.getHeight() * heightCell > sizeRoot.y + heightCell)
        {
            outOfrange = true;
        }
        if (targetObj.transform.localPosition.y < -heightCell)
        {
            outOfrange = true;
        }
        float distance = float.MaxValue;
        float tempDistance;
        for (int i = 0; i < gridsCell.GetLength(0); i++)
        {
            for (int j = 0; j < gridsCell.GetLength(1); j++)
            {
                tempDistance = Vector2.Distance(gridsCell[i, j].transform.localPosition, targetObj.transform.localPosition);
                if (tempDistance < distance)
                {
                    distance = tempDistance;
                    targetPosition = gridsCell[i, j].transform.localPosition;
                    cellInfo = gridsCell[i, j].GetComponent<cellInfo>();
                    realRowCell = i;
                    realCollCell = j;
                }
            }
        }

        return targetPosition;
    }

    public void CreateGrid(GenerateBuild.elementBlock[,] elementsBlock)
    {


    }
    /// <summary>
    /// Template cells with a null or empty key are marked taken; the template must not be larger
    /// than mapBuild.
    /// </summary>
    public void fillEmptyCell(GenerateBuild.elementBlock[,] template)
    {
        for (int i = 0; i < template.GetLength(0); i++)
        {
            for (int j = 0; j < template.GetLength(1); j++)
            {
                if (string.IsNullOrEmpty(template[i, j].blockKey))
                {
                    mapBuild[i, j] = true; //после старта они показывают что эта позиция уже заполнена 
                }
            }
        }
    }
    public void CreateGrid(int countRow, int countCol)
    {
        this.countRow = countRow; //определитие высоты
        this.countCol = countCol; //определение длины

        clearAllCell();


        RecteateGrid();
    }
    /// <summary>
    /// Finds every active object in the scene that carries the cell prefab's tag, not only the
    /// children of parentForChild.
    /// </summary>
    public void clearAllCell()
    {
        GameObject[] objectsCell = GameObject.FindGameObjectsWithTag(cellPrefab.tag); //FindGameObjectsWithTag - найти обекты с тегом
        foreach (GameObject obj in objectsCell) /*objectsCell - множество всех обектов с тегом*/
        {

            Destroy(obj);/*удаляем множество всех обектов*/
        }
    }
    public void RecteateGrid()
    { //все что ниже это непосредственное создание сетки - множество префабов cell

        gridsCell = new GameObject[countRow, countCol];

        // Set on the prefab before the loop so that every instance is created at the cell size.
        // The parent is sized to hold countCol by countRow cells.
        cellPrefab.GetComponent<RectTransform>().sizeDelta = new Vector2(widthCell, heightCell);
        parentForChild.GetComponent<RectTransform>().sizeDelta = new Vector2(widthCell * countCol, heightCell * countRow);

        mapBuild = new bool[countRow, countCol];

        GameObject obj;
        for (int row = 0; row < countRow; row++)
        {
            for (int col = 0; col < countCol; col++)
            {
                obj = Instantiate(cellPrefab);
                obj.transform.SetParent(parentForChild.transform, false);
                // Rows step up by heightCell, so row 0 sits lowest, at y 0.
                obj.transform.localPosition = new Vector2(col * widthCell, row * heightCell);
                gridsCell[row, col] = obj;
                mapBuild[row, col] = false;
            }
        }
        float posCellX;
        float widthGrid = parentForChild.transform.parent.GetComponent<RectTransform>().rect.width;
        // Centers the grid horizontally in its own parent: a 600-wide parent holding a 500-wide
        // grid gives x 50.
        posCellX = (widthGrid - parentForChild.GetComponent<RectTransform>().rect.width) / 2;
        parentForChild.transform.localPosition = new Vector2(posCellX, parentForChild.transform.localPosition.y);
    }
    IEnumerator parentAlignCenter()
    {
        yield return new WaitForEndOfFrame();
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
