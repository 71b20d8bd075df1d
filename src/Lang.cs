using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Texts from Resources/Lang/en: one "key=value" a line, split at the first '='.
/// </summary>
public static class Lang
{
    private const string LangFile = "Lang/en";
    private static Dictionary<string, string> _texts;

    /// <summary>
    /// A missing key gives the key itself.
    /// </summary>
    public static string Get(string key)
    {
        if (_texts == null)
        {
            Load();
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>
    /// Every Text below root whose object carries TranslatedText gets the text for its current one.
    /// </summary>
    public static void TranslateScreen(Transform root)
    {
        foreach (TranslatedText marker in root.GetComponentsInChildren<TranslatedText>(true))
        {
            Text text = marker.GetComponent<Text>();
            if (text != null)
            {
                text.text = Get(text.text);
            }
        }
    }

    private static void Load()
    {
        _texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>(LangFile);
        if (file == null)
        {
            Utils.LogError("Lang: " + LangFile + " is missing", false);
            return;
        }
        foreach (string line in file.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            int at = line.IndexOf('=');
            if (at > 0)
            {
                _texts[line.Substring(0, at)] = line.Substring(at + 1);
            }
        }
    }
}
