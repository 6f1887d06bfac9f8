// Stand-in for NGUI's Localization and UILocalize (NGUI is not available here): texts come from
// the current language's file under Resources, lines of `KEY = value`.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    // Each language's table, read once.
    private static readonly Dictionary<string, Dictionary<string, string>> sLanguages =
        new Dictionary<string, Dictionary<string, string>>();

    /// <summary>The language chosen in the player's settings, English if none.</summary>
    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
    }

    /// <summary>The text for key in the current language, or the key itself if there is none.</summary>
    public static string Localize(string key)
    {
        if (key == null)
        {
            return null;
        }
        Dictionary<string, string> table = Load(language);
        string value;
        if (table != null && table.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    private static Dictionary<string, string> Load(string languageName)
    {
        Dictionary<string, string> table;
        if (sLanguages.TryGetValue(languageName, out table))
        {
            return table;
        }

        TextAsset asset = Resources.Load(languageName) as TextAsset;
        if (asset == null)
        {
            // Not kept, so a file that turns up later is still read.
            return null;
        }
        table = Parse(asset.text);
        sLanguages[languageName] = table;
        return table;
    }

    // Lines of `KEY = value`, both sides trimmed; blank lines, lines starting with // and lines
    // without '=' are skipped. A later line for the same key wins. "\n" in a value is a line break.
    private static Dictionary<string, string> Parse(string text)
    {
        Dictionary<string, string> table = new Dictionary<string, string>();
        if (text == null)
        {
            return table;
        }
        foreach (string rawLine in text.Split('\n'))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith("//", StringComparison.Ordinal))
            {
                continue;
            }
            int equals = line.IndexOf('=');
            if (equals <= 0)
            {
                continue;
            }
            string key = line.Substring(0, equals).Trim();
            string value = line.Substring(equals + 1).Trim().Replace("\\n", "\n");
            table[key] = value;
        }
        return table;
    }
}

/// <summary>Writes the localized text of its key into the label on the same object.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    void Start()
    {
        Localize();
    }

    public void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Localize(key);
        }
    }
}
