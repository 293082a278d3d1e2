using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label. Screens write it through Set. A label that the scene keys with a sheet and an id shows
/// that text from its Start on, and RefreshAll rewrites it in the current language.
/// The scene sets `text` (the label's Text) and, for a keyed label, `id` (and `sheet` when it is
/// not "default").
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public Text text;
    public string sheet = Localization.defaultSheet;
    // -1: not keyed.
    public int id = -1;

    static List<LocalizedText> labels = new List<LocalizedText>();

    void Awake()
    {
        labels.Add(this);
    }

    // In Start, so that fields set just after AddComponent count.
    void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        labels.Remove(this);
    }

    public void Set(string _s)
    {
        text.text = _s;
    }

    void Refresh()
    {
        if (id >= 0)
        {
            Set(Localization.GetText(sheet, id));
        }
    }

    public static void RefreshAll()
    {
        // Labels destroyed without OnDestroy compare equal to null.
        labels.RemoveAll(delegate (LocalizedText _label) { return _label == null; });
        foreach (LocalizedText label in labels)
        {
            label.Refresh();
        }
    }
}
