/*
 * Lets the player drag a block from the item panel onto the building grid. A mostly vertical drag
 * is passed to the panel's ScrollRect so the list still scrolls. Otherwise OnBeginDrag creates a
 * copy of the block, sized from its cellInfo in grid cells. OnDrag moves the copy with the
 * pointer, and OnEndDrag asks the grid controller where it snaps. A drop that fits stays on the
 * grid, and any other drop flies back to this cell and is destroyed. setParentChild must be called
 * first, because drags are ignored while parent is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class createItemCell : MonoBehaviour,IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private  bool isDrag;
    private GameObject targetItem;
    private GameObject parent;
    Vector2 offSet;
    [SerializeField] float speedMoveBack;
    [SerializeField] Image imageContent;
    [SerializeField] Vector2 pading;
    [SerializeField] GameObject prefabItemCell;

    public void setParentChild(GameObject parent)
    {
        this.parent = parent;
    }

    public void setImage(string keyItem)
    {
        allItemsAndAnimals.items item = GameController.instance().allItemAndAnimals.getItemByKey(keyItem);
        // For an unknown key the lookup returns default, so the current sprite is left as it is.
        if (item.Equals(default(allItemsAndAnimals.items)))
        {
            return;
        }
        imageContent.sprite = Resources.Load<Sprite>(item.pathImg);
        imageContent.SetNativeSize();
    }
    //Подгон размеров изображения согласно яцейке
    public void setSizeImage()
    {
        float multiplayer = 1f;

        RectTransform rectImg = imageContent.gameObject.GetComponent<RectTransform>();
        Rect thisSize = GetComponent<RectTransform>().rect;
        float multiplayerWidth = 1f;
        float multiplayerHeight = 1f;

        //Если ширина изображения больше чем ширина клетки
        if ((rectImg.rect.width + pading.x) > thisSize.width)
        {
         multiplayerWidth = thisSize.width / (rectImg.rect.width + pading.x);
        }
        if ((rectImg.rect.height + pading.y) > thisSize.height)
        {
            multiplayerHeight = thisSize.height / (rectImg.rect.height + pading.y);
        }
        // The smaller factor keeps the aspect ratio and fits both ways, and images are only
        // shrunk, never enlarged. For example, a 200x100 image with 20x20 padding in a 110x110
        // cell gives 110/220 = 0.5 and 110/120 ≈ 0.92, so the image becomes 100x50.
        multiplayer = Mathf.Min(multiplayerWidth, multiplayerHeight);

        // The size comes from rectImg.rect read before this assignment, so scaling starts from the
        // native size that setImage set.
        imageContent.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(rectImg.rect.width * multiplayer, rectImg.rect.height * multiplayer);
    }

    public void setDirectionImage(Vector2 direct)
    {
            // direct is used as a scale, so (-1,1) mirrors the image horizontally and (1,1)
            // restores it.
            imageContent.GetComponent<RectTransform>().localScale = direct;
        
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Movement that is at least twice as vertical as horizontal counts as a scroll. A delta of
        // (3,10) scrolls the panel, while (6,10) starts a block drag.
        if (Mathf.Abs(eventData.delta.x) * 2 <= Mathf.Abs(eventData.delta.y))
        {
            GameSceneController._instance.getScrollRectItemPanel().OnBeginDrag(eventData);
            return;
        }

        // Returning before isDrag is set sends the rest of this gesture's OnDrag and OnEndDrag
        // calls to the ScrollRect.
        if (!GameSceneController._instance.getCanDragItem())
            return;
        if (parent == null || prefabItemCell == null)
            return;
        isDrag = true;

        // Removes a copy left over from an earlier drag, so only one copy exists at a time.
        if (targetItem != null)
            Destroy(targetItem);

        targetItem = Instantiate(prefabItemCell);
        targetItem.GetComponentInChildren<Image>().sprite = imageContent.sprite;
        cellInfo cell = GetComponent<cellInfo>();
        targetItem.GetComponentInChildren<Image>().SetNativeSize();
        // With a bottom-left pivot the copy's position is its lower-left corner, and its size
        // grows up and to the right.
        targetItem.GetComponent<RectTransform>().pivot = new Vector2(0f, 0f);
        // The size in pixels is the block size in cells times the grid cell size. For example, 2x3
        // cells of 100x80 give 200x240.
        targetItem.GetComponent<RectTransform>().sizeDelta = new Vector2(cell.getWidth() * GameSceneController._instance.gridController.getwidthCell(), cell.getHeight() * GameSceneController._instance.gridController.getHeightCell());
        // Blocks that do not face left are mirrored by flipping the first child.
        if (!GetComponent<cellInfo>().isLeft())
        {
            targetItem.transform.GetChild(0).transform.localScale = new Vector2(-1, 1);
        }

        targetItem.transform.SetParent(parent.transform, false);
        offSet = targetItem.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnDisable()
    {
        // Destroys a copy still being dragged when this cell is disabled, so it does not stay on
        // screen.
        if(targetItem!=null)
        Destroy(targetItem);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDrag == false)
        {
            // A drag that began as a scroll also finishes on the ScrollRect.
            GameSceneController._instance.getScrollRectItemPanel().OnEndDrag(eventData);
            return;
        }
        Debug.LogError("position OnEndDrag:" + targetItem.transform.position);
        isDrag = false; 
        cellInfo cell = GetComponent<cellInfo>();

        int posRow = -1;
        int posCol = -1;
        bool cannotPlace = false;
        // Fills posRow, posCol and cannotPlace by reference. If cannotPlace is true after this or
        // after the collision check, the copy flies back to the panel.
        Vector3 endLocal = GameSceneController._instance.gridController.getPositionAlignToCell(targetItem, ref cell, ref posRow, ref posCol,ref cannotPlace);
        Debug.LogError("position 1endLocal:" + targetItem.transform.position); 
        cellInfo target = GetComponent<cellInfo>();
        
        if (!cannotPlace)
           cannotPlace= GameSceneController._instance.gridController.isColisionMapBuld(posRow, posCol, target.getWidth(), target.getHeight());
            
        if (cannotPlace == false)
        {
            targetItem.transform.localPosition = endLocal;
            // If findGenerateBlocks accepts the name, snap cell and direction, the grid map is
            // filled. The result of fillMapBuld then chooses between onBuildingIsTrue and
            // onSetCorrectPosition.
            if (GameSceneController._instance.findGenerateBlocks(target.getNameBlock(), posRow, posCol, target.isLeft()))
            {

                if (GameSceneController._instance.gridController.fillMapBuld(posRow, posCol, cell.getWidth(), cell.getHeight()))
                {
                    GameSceneController._instance.onBuildingIsTrue();
                }
                else
                {
                    GameSceneController._instance.onSetCorrectPosition();
                }

            }
            else
            {
                GameSceneController._instance.onWrongPositrion();
            }

            // Even after a wrong position the copy stays where it was dropped. Clearing the
            // reference stops OnDisable and the next OnBeginDrag from destroying it.
            targetItem = null;
            
        }
        //Если было сгененрировано или это не текущий блок
        else
        {
            Debug.LogError("position 1endLocal:" + targetItem.transform.position); 
            RectTransform parentItem = gameObject.GetComponent<RectTransform>();
            RectTransform childItem = targetItem.GetComponent<RectTransform>();

            Vector2 posItem = childItem.position;
            // Changing the pivot moves the rect, so the world position is saved first and restored
            // afterwards. The copy then flies back with the same pivot as this cell.
            childItem.pivot = parentItem.pivot;
            childItem.transform.position = posItem;
            Debug.LogError("position 1endLocal:" + targetItem.transform.position);
            StartCoroutine(Move(childItem.gameObject, parentItem.transform.position, speedMoveBack, () => {
                Destroy(childItem.gameObject); }
                ));
        }
    }

    /// <summary>
    /// Moves at most speed world units per frame, not per second, so how long it takes depends on
    /// the frame rate. Once within 0.1 it snaps exactly to pos and then runs the callback.
    /// </summary>
    public static IEnumerator Move(GameObject obj, Vector2 pos, float speed, UnityEngine.Events.UnityAction callback = null)
    {
        Debug.LogError("position first:"+ obj.transform.position+" "+pos);
        while (Vector3.Distance(obj.transform.position, pos) > 0.1f)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, pos, speed);
            yield return null;
        }

        obj.transform.position = pos;

        if (callback != null)
        {
            callback();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDrag == false)
        {
            GameSceneController._instance.getScrollRectItemPanel().OnDrag(eventData);
            return;
        }

        var mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Centres the copy horizontally on the pointer, turning half its pixel width into world
        // units by dividing by 100, and keeps the parent's z.
        targetItem.transform.position = new Vector3(mousepos.x - (targetItem.GetComponent<RectTransform>().rect.width / 2) / 100, mousepos.y, parent.transform.position.z);
    }
}
