/*
 * Opens a popup on click by instantiating a prefab under a parent object.
 */
using UnityEngine;

public class calcOpen : MonoBehaviour {

    public GameObject parent;
    public GameObject Prefab;
    public string nameParent;

    public void OnMouseUp()
    {
        GameObject thisObj = Instantiate(Prefab);
        // Falls back to finding the parent by name when none is assigned. Passing false keeps the
        // popup's UI layout relative to its new parent.
        if (parent == null)
        {
            thisObj.transform.SetParent(GameObject.Find(nameParent).transform, false);
        }
        else
        {
            thisObj.transform.SetParent(parent.transform, false);
        }
    }
}
