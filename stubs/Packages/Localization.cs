// Replacement for the localization package (Localization, UILocalize): not the real package.
// Setting currentLanguage loads that language's strings from Localization/<language>.txt
// (lines "KEY = text", shipped with the game), refreshes every UILocalize and raises
// OnLocalizeChanged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Localization
{
    static Localization current;
    readonly Dictionary<string, string> strings = new Dictionary<string, string>();
    string language;

    public static event Action OnLocalizeChanged;

    public static Localization instance
    {
        get { return current ?? (current = new Localization()); }
    }

    public string currentLanguage
    {
        get { return language; }
        set
        {
            language = value;
            strings.Clear();
            string path = Path.Combine(AppContext.BaseDirectory, "Localization", value + ".txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        strings[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            foreach (UILocalize label in UnityEngine.Object.FindObjectsOfType<UILocalize>())
                label.Localize();
            OnLocalizeChanged?.Invoke();
        }
    }

    public string Get(string key)
    {
        string text;
        return key != null && strings.TryGetValue(key, out text) ? text : key;
    }

    internal static void Reset()
    {
        current = null;
        OnLocalizeChanged = null;
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        if (Localization.instance.currentLanguage != null)
            Localize();
    }

    internal void Localize()
    {
        Text label = GetComponent<Text>();
        if (label != null)
            label.text = Localization.instance.Get(key);
    }
}
