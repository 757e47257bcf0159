/*
 * Looks up translated strings through I2 Localization's ScriptLocalization. The instance is
 * registered in Start, and getLanguage returns a readable "not found" message instead of a null or
 * empty result.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class localizeObj : MonoBehaviour
{
    static localizeObj _instance;
    LanguageSource source;
    public static localizeObj instance() {
        return _instance;
    }
    private void Start()
    {
        _instance = this;
        source = GetComponent<LanguageSource>();

    }

    public string getLanguage(string key)
    {
        string text = ScriptLocalization.Get(key);
        if(string.IsNullOrEmpty(text)) {
            return "key '" + key + "' not found";
        }
        return text;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
