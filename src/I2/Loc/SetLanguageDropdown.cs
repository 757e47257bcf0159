/*
 * Fills the Dropdown on this object with all languages each time it is enabled, loading sources
 * first if none exist, selects the current language and applies whatever the user picks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{

    [AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
    public class SetLanguageDropdown : MonoBehaviour
    {

        void OnEnable()
        {
            UnityEngine.UI.Dropdown dropdown = GetComponent<UnityEngine.UI.Dropdown>();
            if (dropdown == null)
                return;

            string OldLang = LocalizationManager.CurrentLanguage;

            if (LocalizationManager.Sources.Count==0)
                LocalizationManager.UpdateSources();

            List<string> Languages = LocalizationManager.GetAllLanguages();

            dropdown.ClearOptions();
            dropdown.AddOptions(Languages);
            // IndexOf gives -1 when the current language is not listed.
            dropdown.value = Languages.IndexOf(OldLang);

            // Removing first keeps repeated enables from attaching the handler twice.
            dropdown.onValueChanged.RemoveListener(OnValueChanged);
            dropdown.onValueChanged.AddListener(OnValueChanged);
        }

        void OnValueChanged(int index)
        {
            var dropdown = GetComponent<UnityEngine.UI.Dropdown>();
            // A negative index falls back to the first option.
            if (index < 0)
            {
                index = 0;
                dropdown.value = index;
            }
            LocalizationManager.CurrentLanguage = dropdown.options[index].text;
        }
    }
}
