/*
 * Checks each country card against the Player field it changes: a modifier country must move its
 * field by the listed amount while held, and ResetCountries must restore it, while Canadian and
 * India act once when added. It also checks that the countries deck deals every country once,
 * shuffled, before it refills. A last test drives the UI with Driver.Do command strings and reads
 * the new countries screen after an attack wins a country. The static helpers read the live
 * Game.context and Scene.game, so each test begins with NewGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static SpecialCardTests;

/// <summary>What each country does while held, the countries' deck, the new countries screen.</summary>
public class CountryTests
{
    static Context C => Game.context;
    static Player P(int a_index) => C.allPlayers[a_index];
    static Countries Deck => Scene.game.deckCountries;
    /// <summary>
    /// Takes the first country under the deck object whose exact type matches, so a subclass of a
    /// listed type is not picked.
    /// </summary>
    static ACountry Of(Type a_type) => Deck.GetComponentsInChildren<ACountry>().First(x => x.GetType() == a_type);

    /// <summary>Each country that holds a modifier: the Player field it changes and by how much.</summary>
    static readonly (Type country, string field, int delta)[] modifiers =
    {
        (typeof(CountryAntartic), "powerModificator", 1), (typeof(CountryArgentina), "canAtkWithDef", 1),
        (typeof(CountryAustralia), "combo2Modificator", 1), (typeof(CountryBahamas), "sleepModificator", 1),
        (typeof(CountryBrazil), "canDefWithAtk", 1), (typeof(CountryChina), "stealCardsModificator", 1),
        (typeof(CountryColombia), "atk3Modificator", 3), (typeof(CountryEtiopia), "epidemyGiveModificator", 1),
        (typeof(CountryFrance), "defModificator", 1), (typeof(CountryHawaii), "tornadoModificator", 1),
        (typeof(CountryIrak), "def3Modificator", 3), (typeof(CountryJamaican), "unicornModificator", -1),
        (typeof(CountryJapan), "atomicBombModificator", 2), (typeof(CountryMexican), "drawCardSpecialModificator", 1),
        (typeof(CountryMongolie), "sabotageModificator", 1), (typeof(CountryNewZealand), "meteorTargetModificator", 1),
        (typeof(CountryNigeria), "epidemyNeedleModificator", 1), (typeof(CountryNorhKorea), "atomicBombCountModificator", 3),
        (typeof(CountryRomania), "digCardModificator", 1), (typeof(CountryRussia), "stealWithViewModificator", 1),
        (typeof(CountrySaouditeArabia), "atk2Modificator", 2), (typeof(CountrySouthAfrica), "blueCardModificator", 1),
        (typeof(CountryUSA), "atkModificator", 1), (typeof(CountryVatican), "gainLifePointModificator", 1),
        (typeof(CountryVietnam), "def1Modificator", 2),
    };

    [Fact]
    public void EachCountryChangesThePlayerWhileHeld()
    {
        NewGame();
        Player bob = P(0);
        var expected = new List<string>();
        var actual = new List<string>();
        foreach (var (country, field, delta) in modifiers)
        {
            // The field is read by reflection, so a table name that is not a public instance field
            // of Player leaves f null, and GetValue then throws.
            var f = typeof(Player).GetField(field);
            int before = (int)f.GetValue(bob);
            bob.AddCountry(Of(country));
            int held = (int)f.GetValue(bob);
            bob.ResetCountries();
            // Each entry joins the name, the held value and the value after reset, so the single
            // comparison at the end reports every country that differs. Example: for Colombia,
            // starting at b, the entry must read b + 3 while held and b after the reset.
            expected.Add(country.Name + " " + (before + delta) + " " + before);
            actual.Add(country.Name + " " + held + " " + f.GetValue(bob));
        }
        Assert.Equal(expected, actual);

        // The two others act once, when won: a life, two cards from the deck.
        int lives = bob.lifePoint, cards = bob.GetCards<ACard>().Count, deck = C.deck.CountCards;
        bob.AddCountry(Of(typeof(CountryCanadian)));
        bob.AddCountry(Of(typeof(CountryIndia)));
        Assert.Equal(lives + 1, bob.lifePoint);
        Assert.Equal(cards + 2, bob.GetCards<ACard>().Count);
        Assert.Equal(deck - 2, C.deck.CountCards);
        // From an empty deck, India gives nothing.
        C.deck.currentDeck.Clear();
        cards = P(1).GetCards<ACard>().Count;
        P(1).AddCountry(Of(typeof(CountryIndia)));
        Assert.Equal(cards, P(1).GetCards<ACard>().Count);
        var all = modifiers.Select(x => x.country).Append(typeof(CountryCanadian)).Append(typeof(CountryIndia));
        // The deck's countries must be exactly the 25 table entries plus the two one-shot ones;
        // both sides are sorted by type name, so order does not matter.
        Assert.Equal(Deck.GetComponentsInChildren<ACountry>().Select(x => x.GetType()).OrderBy(x => x.Name), all.OrderBy(x => x.Name));
    }

    [Fact]
    public void CountriesAreDealtShuffledEachOnceThenDealtAgain()
    {
        NewGame();
        // Scene.Get reads the deck's data field, and its length sets how many draws empty the deck
        // exactly once.
        var data = (List<ACountry>)Scene.Get(Deck, "data");
        Deck.CreateDeck();
        var drawn = data.Select(_ => Deck.DrawFirstCountry()).ToList();

        // All 27 draws are distinct, so each country came out once.
        Assert.Equal(27, drawn.Distinct().Count());
        // The order differs from data, which shows the deal was shuffled.
        Assert.NotEqual(data, drawn);
        Assert.NotNull(Deck.DrawFirstCountry());
        // A further draw still succeeds and leaves 26, so the empty deck was refilled with all 27
        // before one was taken.
        Assert.Equal(26, Deck.currentDeck.Count);
    }

    [Fact]
    public void NewCountriesScreenShowsTheCountryWon()
    {
        // a_country: true gives P(0) exactly one country at the start, which the Single call below
        // requires.
        NewGame(2, a_country: true);
        ACountry start = P(0).GetCountries().Single();
        P(0).ResetCards();
        P(1).ResetCards();
        Give<CardAtkBasic>(P(0));
        OnTop<CardDefBasic>();
        OnTop<CardDefBasic>(1);
        // After Ready, the shown screen must be the new countries screen, listing the localized
        // description of the starting country.
        string shown = Driver.Do("click Ready", "show");
        Assert.Contains("== NewCountries ==", shown);
        Assert.Contains(LocalizationManager.Localize(start.desc), shown);

        // Bob attacks Hugo, who loses a life: Bob wins a country, shown at his next turn.
        Driver.Do("click Ok", "drag \"Attack 3\" DropZone", "click AtkTarget", "click Target1", "click Validate", "click Ready", "click LoseLife");
        // The newest country is taken as the one won, and NotSame confirms it is not the starting
        // one.
        ACountry won = P(0).GetCountries().Last();
        Assert.NotSame(start, won);
        // Clicking through to Bob's next turn shows the screen again, now naming only the country
        // won and not the starting one.
        shown = Driver.Do("click Ready", "click Ok", "click Ok", "click Ready", "show");
        Assert.Contains("Bob wins new countries!", shown);
        Assert.Contains(LocalizationManager.Localize(won.name), shown);
        Assert.DoesNotContain(LocalizationManager.Localize(start.name), shown);
        // Any error logged through Debug during the whole run fails the test.
        Assert.Empty(UnityEngine.Debug.errors);
    }
}
