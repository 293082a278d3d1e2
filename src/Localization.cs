using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by sheet and id in the language of Options.language (0 English, 1 Spanish, 2 Portuguese).
/// Resources/texts is tab separated: a header "sheet id en es pt", then one row per text; "\n" in
/// a cell is a line break. GetText(id) reads the sheet "default".
/// </summary>
public static class Localization
{
    public const string defaultSheet = "default";
    const int languages = 3;

    static Dictionary<string, string> texts;

    /// <summary>
    /// Loads the current language's column; called again after the language changes.
    /// </summary>
    public static void Initialize()
    {
        int language = Options.language != null ? Options.language.content : 0;
        // Out-of-range languages read as English.
        if (language < 0 || language >= languages)
        {
            language = 0;
        }

        texts = new Dictionary<string, string>();
        string[] lines = Resources.Load<TextAsset>("texts").text.Split('\n');
        // Line 0 is the header.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].TrimEnd('\r').Split('\t');
            if (cells.Length > 2 + language)
            {
                texts[Key(cells[0], cells[1])] = cells[2 + language].Replace("\\n", "\n");
            }
        }
    }

    public static string GetText(int _id)
    {
        return GetText(defaultSheet, _id);
    }

    /// <summary>
    /// A missing text shows as "sheet/id", so it stands out on screen.
    /// </summary>
    public static string GetText(string _sheet, int _id)
    {
        if (texts == null)
        {
            Initialize();
        }
        string key = Key(_sheet, _id.ToString());
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    static string Key(string _sheet, string _id)
    {
        return _sheet + "/" + _id;
    }
}
