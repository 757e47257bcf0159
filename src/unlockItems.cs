/*
 * Keeps the keys of unlocked blocks and animals and stores them as JSON in PlayerPrefs.
 * UnlockItems and UnlockAnimals merge in the new keys, then notify subscribers with the full
 * objects. Nothing is written until save is called.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class unlockItems {

  [SerializeField]
  public string[] blocksKey;

  [SerializeField]
  public string[] animalsKey;

  public unlockItems() {
    blocksKey = new string[0];
    animalsKey = new string[0];
  }
  private event changeUnlockItems changeUnlockItemHandler;
  private event changeUnlockAnimals changeUnlockAnimalHandler;
  
  public delegate void changeUnlockItems(allItemsAndAnimals.items[] obj);
  public delegate void changeUnlockAnimals(allItemsAndAnimals.animals[] obj);

  //подписка
  public void AddOnUnlockItem(changeUnlockItems proc) {
    this.changeUnlockItemHandler += proc;
  }
  //отписка
  public void DelOnUnlockItem(changeUnlockItems proc) {
    this.changeUnlockItemHandler -= proc;
  }
 
  //подписка
  public void AddOnUnlockAnimals(changeUnlockAnimals proc) {
    this.changeUnlockAnimalHandler += proc;
  }
  //отписка
  public void DelOnUnlockAnimals(changeUnlockAnimals proc) {
    this.changeUnlockAnimalHandler -= proc;
  }

  /// <summary>
  /// добавляет в обработчик новые items 
  /// </summary>
  /// <param name="obj"></param>
  public void OnUnlockItem(allItemsAndAnimals.items[] obj) {
   // With no subscribers the call does nothing.
   if (changeUnlockItemHandler != null) {
     changeUnlockItemHandler(obj);
   }
  }
  /// <summary>
  /// добавляет в обработчик новые items 
  /// </summary>
  /// <param name="obj"></param>
  public void OnUnlockAnimal(allItemsAndAnimals.animals[] obj) {
    if (changeUnlockAnimalHandler != null) {
      changeUnlockAnimalHandler(obj);
    }
  }

  public void load() {
    string unlockItems_str = PlayerPrefs.GetString(AppSettings.namePrefUnlockItems);
    // PlayerPrefs returns an empty string for a missing key, so a first run starts with both lists
    // empty.
    if (unlockItems_str != string.Empty) {
      var LoadUnlockItems = JsonUtility.FromJson<unlockItems>(unlockItems_str);
      this.blocksKey = LoadUnlockItems.blocksKey;
      this.animalsKey = LoadUnlockItems.animalsKey;
    } else {
      this.blocksKey = new string[0];
      this.animalsKey = new string[0];
    }
  }
  public void save() {
    // ToJson writes the two key arrays in the same shape that load reads back.
    string backToString = JsonUtility.ToJson(this);
    PlayerPrefs.SetString(AppSettings.namePrefUnlockItems, backToString);
  }
  public bool isUnlockItem(string key) {
    // When the array is null, load fills it and this call returns false; the key is checked from
    // the next call on.
    if (blocksKey == null) { load(); }
    else {
      return blocksKey.Contains(key);
    }
    return false;
  }

  public bool isUnlockAnimal(string key) {
    if (animalsKey == null) { load(); }
    else {
      return animalsKey.Contains(key);
    }
    return false;
  }

  //method for unclock item
  public void UnlockItems(allItemsAndAnimals.items[] objs) {

    string[] arrayKey = objs.Select(x => x.key).ToArray();
    // Union drops duplicates and keeps first-seen order: {a, b} with {b, c} gives {a, b, c}. The
    // event still receives every object passed, including ones already unlocked.
    blocksKey = blocksKey.Union(arrayKey).ToArray();
    OnUnlockItem(objs);
  }
  public void UnlockAnimals(allItemsAndAnimals.animals[] objs) {
    
    string[] arrayKey = objs.Select(x => x.key).ToArray();
    animalsKey = animalsKey.Union(arrayKey).ToArray();
    OnUnlockAnimal(objs);
  }
}
