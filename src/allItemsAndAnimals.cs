/*
 * Holds the catalogue of placeable items and animals and answers filtered queries over it. Each
 * query scans the arrays with LINQ and returns a new array, and load replaces both arrays with
 * those parsed from the JSON text asset in Resources named by
 * AppSettings.nameFileAllItemsAndAnimals.
 */
using System.Linq;
using UnityEngine;

[System.Serializable]
public class allItemsAndAnimals
{
    [SerializeField] public items[] _items;
    [SerializeField] public animals[] _animals;
    [System.Serializable]
    public struct animals
    {
        [SerializeField] public string key;
        [SerializeField] public string pathFolder;
        [SerializeField] public string happyName;
        [SerializeField] public string normalName;
        [SerializeField] public string sadName;
        [SerializeField] public bool lockAnimals;
        [SerializeField] public string openWhenFinishLvl;
        [SerializeField] public string[] pathSoundWin;
    }
    [System.Serializable]
    public struct items
    {
        [SerializeField] public string key;
        [SerializeField] public string typeBlock;
        [SerializeField] public string groupFolder;
        [SerializeField] public string pathImg;
        [SerializeField] public bool lockItem;
        [SerializeField] public string openWhenFinishLvl;
        [SerializeField] public int width;
        [SerializeField] public int hight;
        [SerializeField] public string direction;
    }

    public allItemsAndAnimals()
    {
        // Empty arrays rather than null, so the queries return empty results when called before
        // load.
        _items = new items[0];
        _animals = new animals[0];
    }

    public items[] getItemsFreeByFolder(string groupFolder)
    {
        // Both conditions must hold, so an item with lockItem true is left out even when its
        // folder matches.
        return _items.Where(x => x.lockItem == false && x.groupFolder == groupFolder).ToArray();
    }

    public items[] getItemsFreeByType(string typeItem)
    {
        return _items.Where(x => x.lockItem == false && x.typeBlock == typeItem).ToArray();
    }

    public items[] getItemsFreeAll()
    {
        return _items.Where(x => x.lockItem == false).ToArray();
    }

    /// <summary>
    /// Unlike the getItemsFree methods, this ignores lockItem and matches only on the level key.
    /// </summary>
    public items[] getItemsByLvl(string strLvlKey)
    {
        return _items.Where(x => x.openWhenFinishLvl == strLvlKey).ToArray();
    }

    public animals[] getAnimalsByLvl(string strLvlKey)
    {
        return _animals.Where(x => x.openWhenFinishLvl == strLvlKey).ToArray();
    }
    //---Поиск элемента по ключу---
    public items getItemByKey(string key)
    {
        // With no match this returns default(items): every string null, width and hight zero,
        // lockItem false. createItemCell.setImage compares against that default to detect a
        // missing key.
        return _items.FirstOrDefault(x => x.key == key);
    }
    //---Поиск животного по ключу---
    public animals findAnimalByKey(string key)
    {
        return _animals.FirstOrDefault(x => x.key == key);
    }

    public void load()
    {
        // The JSON needs top-level _items and _animals fields whose entries use these struct field
        // names, because JsonUtility matches fields by name.
        allItemsAndAnimals list = JsonUtility.FromJson<allItemsAndAnimals>(Resources.Load<TextAsset>(AppSettings.nameFileAllItemsAndAnimals).text);
        _animals = list._animals;
        _items = list._items;
    }
}
