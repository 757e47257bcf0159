/*
 * Stores the grid start row and column, the size in cells, the block name and the facing direction
 * for one block. createItemCell reads these when it drags and places the block.
 */
using UnityEngine;

public class cellInfo : MonoBehaviour
{
    [SerializeField] int indexCol;
    [SerializeField] int indexRow;
    [SerializeField] string blockName;
    [SerializeField] int height;
    [SerializeField] int width;
    [SerializeField] bool left =true;

    public void setNameBlock(string name) { blockName = name; }
    public int getStartRow() { return indexRow; }
    public int getStartCol() { return indexCol; }
    public int getHeight() { return height; }
    public int getWidth() { return width; }
    public bool isLeft() { return left; }
    public string getNameBlock() { return blockName; }
    /// <summary>
    /// The parameters are row then column, matching the pairNum overload below, where num1 is the
    /// row and num2 the column.
    /// </summary>
    public void setIndex(int indexRow, int indexCol) { this.indexCol = indexCol; this.indexRow = indexRow; }
    public void setSize(int height, int width) { this.height = height; this.width = width; }
    public void setDirection(bool isLeft) { left = isLeft; }
    public void setIndex(levelsBd.pairNum num) { indexRow = num.num1; indexCol = num.num2; }
}
