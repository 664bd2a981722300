using UnityEngine;

public class LanguageManager
{
    static LanguageManager _singleton;
    public static LanguageManager singleton
    {
        get
        {
            if (_singleton == null)
            {
                _singleton = new LanguageManager();
            }
            return _singleton;
        }
    }

    /// <summary>
    /// The saved language, else the system language; a set language is saved.
    /// </summary>
    public SystemLanguage language
    {
        get { return (SystemLanguage)FileBasedPrefs.GetInt("language", (int)Application.systemLanguage); }
        set { FileBasedPrefs.SetInt("language", (int)value); }
    }
}
