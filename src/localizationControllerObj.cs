/*
 * On Start, fills every listed UI Text with the text for its key in the device's system language,
 * via localizationController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class localizationControllerObj : MonoBehaviour
{
    public List<localizationController.keyText> listTexts;
    private void Start()
    {
        for (int i = 0; i < listTexts.Count; i++)
        {
            var text = localizationController.instance().GetText(listTexts[i].key);
            text.Set(listTexts[i]._texUI);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
