/*
 * Loads the language saved under "Locale" in PlayerPrefs when the object wakes. ChangeLocale
 * reloads the string table and currentLocale first, then saves the code, then raises
 * OnLocaleChangedEvent, so subscribers such as gamePlaySound read the new language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The interface language, kept in PlayerPrefs under "Locale" (EN by default), with its string
/// table (Resources/Locales/EN and HI, "ID = text" lines) and font.
/// </summary>
public class LocaleManager : Singleton<LocaleManager>
{
    public static event Action<Locale> OnLocaleChangedEvent;

    public Locale currentLocale;
    private Dictionary<string, string> texts;

    void Awake()
    {
        LoadLocale(PlayerPrefs.GetString("Locale", "EN"));
    }

    public void ChangeLocale(string code)
    {
        LoadLocale(code);
        PlayerPrefs.SetString("Locale", code);
        if (OnLocaleChangedEvent != null)
        {
            OnLocaleChangedEvent(currentLocale);
        }
    }

    public string GetTextFromID(string id)
    {
        return texts[id];
    }

    public void ChangeFontForText(Text text)
    {
        text.font = Resources.Load<Font>("Fonts/" + currentLocale.languageLocale);
    }

    void LoadLocale(string code)
    {
        currentLocale = new Locale(code);
        texts = new Dictionary<string, string>();
        foreach (string line in Resources.Load("Locales/" + code).ToString().Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                // The key is the trimmed text before the first '=', and the value starts two
                // characters after it, so "Play = Go\r" gives "Go". Lines with no '=', or starting
                // with one, are skipped, and a repeated ID keeps its last text.
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 2).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }
}
