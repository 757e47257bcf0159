/*
 * Keeps the animals and items gathered during play in two lists that other code appends to and
 * reads back through a static instance.
 */
using System.Collections.Generic;
using UnityEngine;
public class newItemController : MonoBehaviour {
  List<allItemsAndAnimals.animals> animal;
  List<allItemsAndAnimals.items> items;
  static newItemController _intance;
  public static newItemController instance() { return _intance; }

  public List<allItemsAndAnimals.animals> getAnimal() => animal;  
  public List<allItemsAndAnimals.items> getItem()=> items;  


  public void addNewItems(allItemsAndAnimals.items[] newItems) =>
    items.AddRange(newItems);

  public void addNewAnimal(allItemsAndAnimals.animals[] newAnimals) =>
    animal.AddRange(newAnimals);


  // Use this for initialization
  void Start() {
    // The instance and both lists exist only after Start, so instance() returns null before then.
    _intance = this;
    animal = new List<allItemsAndAnimals.animals>();
    items = new List<allItemsAndAnimals.items>();
  }
  public bool existNewItem() =>
    animal.Count + items.Count > 0;
  
  // Update is called once per frame
  void Update() {

  }
}
