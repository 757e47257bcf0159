/*
 * Fills per-category scroll lists with item cells built from generated blocks, and shows or hides
 * the scroll arrows to match the scroll position. Awake first derives a row height from the scroll
 * viewport, and fillContent applies that height to every real and padding cell it creates.
 * fillContent finds its target container by category name in ListContents, and clearAllContent
 * empties every container listed there. Item data comes from the GameController singleton's
 * catalogue, so that controller must have loaded before any filling.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;


public class FillItemsScroll : MonoBehaviour
{
    [SerializeField] private GameObject arrowUp;
    [SerializeField] private GameObject arrowDown;

    [SerializeField] private ScrollRect scroll;

    [SerializeField] public typeContent[] ListContents;
    public GameObject itemCellPrefab;
    public GameObject parentForNewItem;
    [SerializeField] private Vector2 sizeCellsScroll;
    [SerializeField] private tabBtns firstTab;
    [SerializeField] private Vector2 paddingCellIfNeed;
    [SerializeField] private GameObject emptyItemCellPrefab;
    const float countItemView = 5;
    [SerializeField] private int delHeightStackForIOS = 24;
    private float heightItem = 155;

    public void onScrollChange()
    {
        // A scrollbar size below 1 means the content is taller than the viewport; otherwise
        // nothing can scroll and both arrows are hidden.
        if (scroll.verticalScrollbar.size < 1)
        {
            // Normalized position 1 is the top and 0 the bottom, so the up arrow hides above 0.8
            // and the down arrow below 0.2; at 0.5 both show.
            arrowUp.SetActive(!(Math.Abs(scroll.verticalNormalizedPosition) > 0.8));
            arrowDown.SetActive(!(Math.Abs(scroll.verticalNormalizedPosition) < 0.2));
        }
        else
        {
            arrowDown.SetActive(false);
            arrowUp.SetActive(false);
        }
    }

    private void Awake()
    {
        // Splits the viewport height into five rows and replaces the 155 default; a 775-unit
        // viewport gives 155 per cell.
        heightItem = scroll.GetComponent<RectTransform>().rect.height / countItemView;
    }

    public void ClickArrowUp()
    {
        scroll.verticalNormalizedPosition = 1;
    }

    public void ClickArrowDown()
    {
        scroll.verticalNormalizedPosition = 0;
    }

    public void SelectFirstTab()
    {
        if (firstTab != null)
        {
            firstTab.OnClick();
        }
    }

    /// <summary>
    /// Returns a shuffled copy by sorting on a random key per element, and leaves the input array
    /// untouched; the seed is the current millisecond.
    /// </summary>
    public GenerateBuild.elementBlock[] mix(GenerateBuild.elementBlock[] generateBlocks)
    {
        System.Random rnd = new System.Random(DateTime.Now.Millisecond);
        return generateBlocks.OrderBy(x => rnd.Next()).ToArray();
    }

    public void clearAllContent()
    {
        for (int i = 0; i < ListContents.Length; i++)
        {
            // Destroy takes effect at the end of the frame, so the loop can walk the child list
            // without it changing underneath.
            foreach (RectTransform child in ListContents[i].content.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    private bool isNeedChangeStackUI()
    {
        return true;
    }

    public void fillContent(GenerateBuild.elementBlock[] generateBlocks, string type)
    {
        GameObject content = null;
        for (int i = 0; i < ListContents.Length; i++)
        {
            if (ListContents[i].nameType == type)
            {
                content = ListContents[i].content;
                break;
            }
        }


        if (content != null)
        {
            // Each block gets one cell whose index, name, facing, image, drop parent and size come
            // from the block and its catalogue entry.
            for (int i = 0; i < generateBlocks.Length; i++)
            {
                GameObject item = Instantiate(itemCellPrefab);
                item.transform.SetParent(content.transform, false);
                item.GetComponent<cellInfo>().setIndex(generateBlocks[i].CellIndexNum);
                item.GetComponent<cellInfo>().setNameBlock(generateBlocks[i].blockKey);
                item.GetComponent<cellInfo>().setDirection(generateBlocks[i].left);
                item.GetComponent<createItemCell>().setImage(generateBlocks[i].blockKey);
                item.GetComponent<createItemCell>().setParentChild(parentForNewItem);
                var blockItem = GameController.instance().allItemAndAnimals.getItemByKey(generateBlocks[i].blockKey);
                // Blocks not marked left are mirrored horizontally with an x scale of -1.
                item.GetComponent<createItemCell>().setDirectionImage(new Vector2(!generateBlocks[i].left ? -1 : 1, 1));
                item.GetComponent<cellInfo>().setSize(blockItem.hight, blockItem.width);
                RectTransform rectTransform = item.GetComponent<RectTransform>();
                item.GetComponent<createItemCell>().setSizeImage();
                if (isNeedChangeStackUI())
                {
                    rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, heightItem);
                }
            }

            // Pads the list up to five cells with empty placeholders: two blocks add three, and
            // five or more add none.
            for (int i = generateBlocks.Length; i < countItemView; i++)
            {
                GameObject emptyItemScrollCell = Instantiate(emptyItemCellPrefab, content.transform);
                if (isNeedChangeStackUI())
                {
                    RectTransform rectTransform = emptyItemScrollCell.GetComponent<RectTransform>();
                    rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, heightItem);
                }
            }

        }
        else
        {
            Debug.LogError($"Content'{type}' not found!");
        }
    }


    [Serializable]
    public struct typeContent
    {
        [SerializeField] public string nameType;
        [SerializeField] public GameObject content;
    }
}
