/*
 * Gives keyed UI text in Russian, German or English, read from a JSON TextAsset named by nameFile
 * in Resources. instance() lazily looks for a scene object with that name and otherwise builds one
 * and loads the file. GetText picks the entry for a key and the text for a language, and text.Set
 * copies it to a UI Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class localizationController
{
    static localizationController _instance;
    public static localizationController instance()
	{
        if (_instance == null)
        {
            var obj = GameObject.Find("localizationController");
            if (obj != null)
            {
                _instance = obj.GetComponent<localizationController>();
            }
            else
            {
                _instance = new localizationController();
                _instance.Load();
            }
        }
        return _instance;
    }

    SystemLanguage Lang;
    string nameFile = "localization";
    /// <summary>
    /// A _fontSize of 0 means the Text keeps its existing size.
    /// </summary>
    [Serializable]
    public struct text
    {
        [SerializeField]
        public string _text;
        [SerializeField]
        public int _fontSize;
        public void Set(Text text)
        {
            if (text != null)
            {
                text.text = _text;
                if (_fontSize != 0)
                { 
                    text.fontSize = _fontSize;
                }
            }
            else
            {
                Debug.LogError("localization: text not found");
            }
        }
    }
    [Serializable]
    public struct keyText
    {
        /// <summary>
        /// Pairs a localization key with the UI Text it fills, as used by
        /// localizationControllerObj.
        /// </summary>
        public string key;
        public Text _texUI;
    }
    [Serializable]
    public struct language
    {
        [SerializeField]
        public string key;
        [SerializeField]
        public text rus;
        [SerializeField]
        public text eng;
        [SerializeField]
        public text ger;
    }

    [SerializeField]
    language[] _language;
    private localizationController() {
        Lang = Application.systemLanguage;
    }

    public void Start()
    {
        _instance = this;
    }

    /// <summary>
    /// Replaces any loaded entries with a single fixed entry for the key "notEnouth".
    /// </summary>
    public void Test()
    {
        _language = new language[1];
        _language[0] = new language();
        _language[0].key = "notEnouth";
        _language[0].eng = new text();
        _language[0].eng._text = "eng";
        _language[0].eng._fontSize = 30;
        _language[0].rus = new text();
        _language[0].rus._text = "rus";
        _language[0].rus._fontSize = 30;
        _language[0].ger = new text();
        _language[0].ger._text = "ger";
        _language[0].ger._fontSize = 30;
    }
    public void Load()
    {
        // A missing file leaves an empty entry array, so lookups then return a default text with
        // null _text.
        TextAsset bindata = Resources.Load(nameFile) as TextAsset;
        if (bindata != null)
        {
            localizationController localization = JsonUtility.FromJson<localizationController>(bindata.text);
            _language = localization._language;
        }
        else
        {
            _language = new language[0];
            Debug.LogError("File localization \"" + nameFile + "\" not found");
        }
    }

    public text GetText(string key)
    {
        return GetText(Application.systemLanguage,key);
    }
    public text GetText(SystemLanguage lang,string key)
    {
        language myLanguage = new language();
        text myLanguageText = new text();
        if (_language != null)
        { 
            // The loop does not stop at a match, so with duplicate keys the last entry wins. With
            // no match the default entry remains, and its texts have null _text and font size 0.
            for (int i = 0; i < _language.Length; i++)
            {
                if (_language[i].key == key)
                {
                    myLanguage = _language[i];
                }

            }
            // Anything other than Russian or German gets English.
            switch (lang)
            {
                case SystemLanguage.Russian: myLanguageText = myLanguage.rus; break;
                case SystemLanguage.German: myLanguageText =  myLanguage.ger; break;
                case SystemLanguage.English: myLanguageText =  myLanguage.eng; break;
                default: myLanguageText =  myLanguage.eng; break;
            }
        }
        else
        {
            // Without loaded entries a default text is returned, with null _text and font size 0.
            Debug.LogError("_language not loaded");
        }
        return myLanguageText;
    }
    
}
