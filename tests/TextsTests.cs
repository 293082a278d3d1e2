/*
 * Checks that the localization sheets cover every text the game uses in three languages, that
 * keyed labels follow a language switch, and that each easing curve starts at 0 and ends at 1. The
 * constructor gives each test its own language pref set to 0. UseLanguage changes that pref and
 * reloads Localization, which the tests call before reading texts. Dispose drops the pref, reloads
 * Localization and resets the engine.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Texts, labels and easing curves.
public class TextsTests : IDisposable
{
    // Every sheet and id that the game's code and the scene read.
    static readonly (string sheet, int[] ids)[] used =
    {
        ("default", new[] { 1, 2, 5, 6, 7, 8, 9, 10, 11, 12 }),
        ("interface", new[] { 0, 1, 28, 31, 32, 33, 34, 37, 40, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 60, 61, 62, 63, 64, 66 }),
        ("zodiac", Enumerable.Range(0, 5).ToArray()),
        ("gameplay", Enumerable.Range(0, 11).ToArray()),
        ("screens", Enumerable.Range(0, 21).ToArray()),
        ("notif", new[] { 1, 2 }),
        ("levels", Enumerable.Range(0, 16).ToArray()),
    };

    public TextsTests()
    {
        Options.language = new PrefInt("language", Pref.MergeType.Local, 0, true);
        Options.language.content = 0;
    }

    /// <summary>
    /// Runs after each test, so a language a test switched to does not carry over.
    /// </summary>
    public void Dispose()
    {
        // Later tests read English.
        Options.language = null;
        Localization.Initialize();
        EngineDriver.Reset();
    }

    static void UseLanguage(int _language)
    {
        Options.language.content = _language;
        Localization.Initialize();
    }

    [Fact]
    public void EveryUsedIdHasATextInEachLanguage()
    {
        // Covers languages 0, 1 and 2.
        for (int language = 0; language < 3; language++)
        {
            UseLanguage(language);
            foreach (var sheet in used)
            {
                foreach (int id in sheet.ids)
                {
                    string text = Localization.GetText(sheet.sheet, id);
                    // A text counts as missing if it is blank or comes back in the form sheet/id,
                    // such as zodiac/3. The message names the sheet, id and language.
                    Assert.False(string.IsNullOrWhiteSpace(text) || text == sheet.sheet + "/" + id, sheet.sheet + " " + id + " in language " + language);
                }
            }
            // The on/off texts take the option's name.
            Assert.Contains("{0}", Localization.GetText("interface", 49));
            Assert.Contains("{0}", Localization.GetText("interface", 50));
        }
    }

    [Fact]
    public void SwitchingLanguageRelabelsKeyedLabels()
    {
        EngineDriver.Reset();
        UseLanguage(0);
        GameObject go = new GameObject("title");
        LocalizedText keyed = go.AddComponent<LocalizedText>();
        keyed.text = go.AddComponent<Text>();
        keyed.sheet = "zodiac";
        keyed.id = 1;
        GameObject go2 = new GameObject("score");
        LocalizedText written = go2.AddComponent<LocalizedText>();
        written.text = go2.AddComponent<Text>();
        // One frame lets both components start, which gives the keyed label its text from zodiac
        // 1.
        EngineDriver.Frame(0.02f);
        // This label has no sheet or id, only a literal string, which a refresh must leave alone.
        written.Set("42");
        string english = keyed.text.text;
        Assert.Equal(Localization.GetText("zodiac", 1), english);

        UseLanguage(1);
        LocalizedText.RefreshAll();

        Assert.Equal(Localization.GetText("zodiac", 1), keyed.text.text);
        // Also requires zodiac 1 to read differently in languages 0 and 1.
        Assert.NotEqual(english, keyed.text.text);
        Assert.Equal("42", written.text.text);
    }

    [Fact]
    public void EachEasingMeetsItsEnds()
    {
        Func<float, float>[] curves =
        {
            Easing.Bounce.In, Easing.Bounce.Out, Easing.Quadratic.In, Easing.Quadratic.Out,
            Easing.Quartic.In, Easing.Quartic.Out, Easing.Elastic2.In, Easing.Elastic2.Out,
            Easing.Elastic3.In, Easing.Elastic3.Out, Easing.Elastic4.In, Easing.Elastic4.Out,
            Easing.Elastic5.In, Easing.Elastic5.Out,
        };
        for (int i = 0; i < curves.Length; i++)
        {
            // Allows 1e-5 of float rounding at each end, and the message gives the curve's index
            // in the array.
            Assert.True(Math.Abs(curves[i](0f)) < 1e-5f, "curve " + i + " at 0");
            Assert.True(Math.Abs(curves[i](1f) - 1f) < 1e-5f, "curve " + i + " at 1");
        }
    }
}
