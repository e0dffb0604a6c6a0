/*
 * Checks language handling in two ways. It drives the scene through Driver to see French text
 * first, then switches through the language dropdown and checks that every active Localize
 * component follows and the choice is saved in PlayerPrefs. It also feeds rows straight into
 * LocalizationManager's private row handler to check how the key table is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The language choice through the host's scene; the language table's rules.</summary>
public class LanguageTests
{
    /// <summary>
    /// Calls the private MyReader callback on the scene's LocalizationManager through reflection,
    /// as if the CSV reader had delivered line a_line with these columns.
    /// </summary>
    static void Row(int a_line, params string[] a_words)
    {
        typeof(LocalizationManager).GetMethod("MyReader", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Object.FindObjectOfType<LocalizationManager>(), new object[] { a_line, a_words.ToList() });
    }

    [Fact]
    public void FrenchFirstThenTheDropdownSwitchesEveryTextAndImageAndKeepsTheChoice()
    {
        Driver.Start();
        string fr = Driver.Do("click Continue", "show");
        Assert.Contains("text Title: \"Joueurs\"", fr);
        Assert.Contains("image Logo: logo_fr", fr);

        // Option 1 of the Language dropdown is English here.
        string en = Driver.Do("select Language 1", "show");
        Assert.Contains("button AddPlayer \"Add a player\"", en);
        Assert.Contains("image Logo: logo_en", en);
        Assert.Contains("image Flag: flag_en", en);
        Localize[] texts = Scene.root.GetComponentsInChildren<Localize>(false);
        Assert.True(texts.Length > 10);
        // Every active Localize component must show the English table entry for its own key, not
        // only the few checked by name above.
        Assert.All(texts, x => Assert.Equal(LocalizationManager.Localize(x.key, "en"), x.component.text));
        Assert.Contains("text Title: \"How to play\"", Driver.Do("click Rules", "show"));
        Assert.Equal("en", PlayerPrefs.GetString("i18n"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TableTakesLanguageColumnsStripsSpacesLastDuplicateWinsAndUnknownKeysShowThemselves()
    {
        Driver.Start();
        // An unknown key is returned as itself, and a key written with a stray space still finds
        // its French text.
        Assert.Equal("NO_SUCH_KEY", LocalizationManager.Localize("NO_SUCH_KEY"));
        Assert.Equal("Joueurs", LocalizationManager.Localize("MENU_HOME _TITLE"));

        ((System.Collections.IList)typeof(LocalizationManager).GetField("keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        LocalizationManager.dict.Clear();
        // Row 0 is the header. Only columns that name a language become languages, so "note" is
        // dropped and "EN" is kept as "en", which is what GetAllLanguages returns below.
        Row(0, "key", "note", "EN", "fr");
        // " A B " and "AB" are the same key once spaces are removed. The later row replaces the
        // earlier one and logs an error naming AB, and the empty-key row adds nothing, which
        // leaves a single entry.
        Row(1, " A B ", "x", "one", "un");
        Row(2, "AB", "x", "two", "deux");
        Row(3, "", "x", "skipped", "sauté");
        LocalizationManager.SetLanguage("fr");
        Assert.Equal(new List<string> { "en", "fr" }, LocalizationManager.GetAllLanguages());
        Assert.Equal(("deux", "two"), (LocalizationManager.Localize("AB"), LocalizationManager.Localize("A B", "en")));
        Assert.Single(LocalizationManager.dict);
        Assert.Contains(Debug.errors, x => x.Contains("AB"));
    }
}
