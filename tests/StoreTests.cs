/*
 * Drives the game's scene through Driver steps to check the shop side: which buy buttons, market
 * contents and toggles are shown, what a paid or unpaid purchase unlocks, what is restored at
 * start, and the deck that a choice of toggles produces. Unlocked reads the four scene variables
 * in the fixed order normal, cards, country, survivor, which matches each products row's unlocks
 * array. Saved reads the same four flags from PlayerPrefs, either by variable name or by product
 * id. Packs and Play begin by clicking Continue and Home/Play, so each test calls them after a
 * Driver.Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Packs, mode and buying through the host's scene: packs and mode screens, market, purchases, restore; the deck each choice gives.</summary>
public class StoreTests
{
    /// <summary>Each product, its buy button, and what it unlocks (normal, cards, country, survivor).</summary>
    static readonly (string id, string button, bool[] unlocks)[] products =
    {
        ("pack.normal", "BuyNormal", new[] { true, false, false, false }),
        ("pack.cards", "BuyCards", new[] { false, true, false, false }),
        ("pack.country", "BuyCountry", new[] { false, false, true, false }),
        ("pack.all", "BuyAll", new[] { true, true, true, false }),
        ("mode.survivor", "BuySurvivor", new[] { false, false, false, true }),
    };

    /// <summary>
    /// The order here is the column order of the unlocks arrays, so a products row can be compared
    /// with it directly through Assert.Equal.
    /// </summary>
    static bool[] Unlocked => new[] { Scene.packNormal, Scene.packCards, Scene.packCountry, Scene.modeSurvivor }.Select(x => x.Value).ToArray();

    /// <summary>What is saved: under the variables' names, and under the product ids that the packs screen reads.</summary>
    static bool[] Saved(bool a_byProduct) =>
        (a_byProduct ? new[] { "pack.normal", "pack.cards", "pack.country", "mode.survivor" }
            : new[] { Scene.packNormal, Scene.packCards, Scene.packCountry, Scene.modeSurvivor }.Select(x => x.name).ToArray())
        .Select(x => PlayerPrefs.GetString(x) == "True").ToArray();

    /// <summary>
    /// Reaches the packs screen with Continue then Home/Play, runs the given steps, and appends
    /// show so the returned text describes the screen reached at the end.
    /// </summary>
    static string Packs(params string[] a_then)
    {
        Driver.Do("click Continue", "click Home/Play");
        return Driver.Do(a_then.Append("show").ToArray());
    }

    /// <summary>After Play: all the game's cards (deck and hands), the first player's lives, countries held, endless deck.</summary>
    static (int, int, int, bool) Play(params string[] a_toggles)
    {
        // Toggles are clicked on the packs screen before Packs/Play starts the game.
        Packs(a_toggles);
        Driver.Do("click Packs/Play");
        var players = Game.context.allPlayers;
        // Cards in hands are added to the deck's count so the total is the whole game's card set
        // even after dealing; countries are summed over all players.
        return (Game.context.deck.CountCards + players.Sum(x => x.GetCards<ACard>().Count), players[0].lifePoint,
            players.Sum(x => x.GetCountries().Count), Game.context.deck.isInfinite);
    }

    [Fact]
    public void MarketShowsThePackAndAnUnpaidPurchaseUnlocksNothing()
    {
        Driver.Start();
        // BuyAll opens the market for the bundle, which shows one icon for each of the three packs
        // it holds.
        string all = Packs("click BuyAll");
        Assert.Contains("text Title#1: \"Tous les packs\"", all);
        Assert.Contains("text Description: \"Les cartes normales,", all);
        Assert.Equal(3, new[] { "IconNormal", "IconCards", "IconCountry" }.Count(x => all.Contains("image " + x)));

        // Closing that market and pressing BuyNormal shows a single-pack market with only its own
        // icon.
        string normal = Driver.Do("click Market/Close", "click BuyNormal", "show");
        Assert.Contains("text Title#1: \"Pack normal\"", normal);
        Assert.Equal(1, new[] { "IconNormal", "IconCards", "IconCountry" }.Count(x => normal.Contains("image " + x)));
        var market = Object.FindObjectOfType<PackMarketController>();
        // The button is invoked directly so the loader can be checked before any wait step runs;
        // after 0.1 the loader is hidden again but the market stays open.
        GameObject.Find("Buy").GetComponent<Button>().onClick.Invoke();
        Assert.True(market.loader.activeSelf);
        Driver.Do("wait 0.1");
        Assert.False(market.loader.activeSelf);
        Assert.True(market.isActiveAndEnabled);
        // No product was marked paid here, so all four variables and all four product-id keys stay
        // false.
        Assert.Equal(new bool[4], Unlocked);
        Assert.Equal(new bool[4], Saved(true));
    }

    [Fact]
    public void PaidPurchaseUnlocksAndSavesEachProduct()
    {
        foreach (var (id, button, unlocks) in products)
        {
            Driver.Start();
            // Marking the id paid before the Buy press makes the purchase succeed.
            StoreStandIn.MarkPaid(id);
            string shown;
            if (id == "pack.country")
            {
                // Offered once the two other packs are bought: its market is reached the same way.
                Driver.Do("click Continue");
                // Index 3 opens the country market directly; the wait lets it appear before Buy is
                // clicked.
                Scene.menu.GoToBuyPack(3);
                shown = Driver.Do("wait 0.1", "click Buy", "show");
            }
            else
                shown = Packs(id == "mode.survivor" ? "click Modes" : "", "click " + button, "click Buy");
            // pack.all sets the three pack flags but not survivor; every flag is written under
            // both kinds of key, and the market is closed after the purchase.
            Assert.Equal(unlocks, Unlocked);
            Assert.Equal(unlocks, Saved(false));
            Assert.Equal(unlocks, Saved(true));
            Assert.DoesNotContain("== Market ==", shown);
        }
    }

    [Fact]
    public void OwnedProductsAreRestoredAtStart()
    {
        foreach (var (id, _, unlocks) in products)
        {
            // The id passed to Start counts as already owned, so the same flags and keys as after
            // a purchase must appear without any click.
            Driver.Start(1, false, id);
            Assert.Equal(unlocks, Unlocked);
            Assert.Equal(unlocks, Saved(false));
            Assert.Equal(unlocks, Saved(true));
        }
    }

    [Fact]
    public void PacksAndModeScreensShowWhatIsBoughtAndTheirTogglesAreKept()
    {
        Driver.Start();
        // With nothing bought, each item shows its buy button instead of a slider.
        string locked = Packs("click Modes");
        Assert.Contains("button BuyNormal", locked);
        Assert.Contains("button BuySurvivor", locked);
        Assert.DoesNotContain("slider", locked);

        // Writing the product-id keys directly marks these three as bought; the screens show it
        // only after being left and reopened.
        foreach (string id in new[] { "pack.normal", "pack.cards", "mode.survivor" })
            PlayerPrefs.SetString(id, "True");
        string bought = Driver.Do("click Mode/Back", "click Packs/Back", "click Home/Play", "click ToggleCards", "click Modes", "click ToggleSurvivor", "show");
        // Bought items now show sliders while country keeps its buy button; ToggleNormal, never
        // clicked, reads 0, while ToggleCards and ToggleSurvivor, clicked once each, read 1, and
        // the variables and their saved names follow these slider values rather than the purchase
        // keys.
        Assert.Contains("slider ToggleNormal = 0.00", bought);
        Assert.Contains("slider ToggleCards = 1.00", bought);
        Assert.Contains("button BuyCountry", bought);
        Assert.Contains("slider ToggleSurvivor = 1.00", bought);
        Assert.Equal(new[] { false, true, false, true }, Unlocked);
        Assert.Equal(new[] { false, true, false, true }, Saved(false));
    }

    [Fact]
    public void TogglesChooseTheNextGamesDeckLivesCountriesAndEndlessDeck()
    {
        Driver.Start();
        // Nothing bought: 24 cards in all, 4 lives, no countries and a finite deck.
        Assert.Equal((24, 4, 0, false), Play());
        // With everything owned, all toggles start on; this list turns cards, country and survivor
        // off, then leaves the modes screen so Packs/Play can be clicked.
        string[] normalOnly = { "click ToggleCards", "click ToggleCountry", "click Modes", "click ToggleSurvivor", "click Mode/Back" };
        // Across the rows, normal alone gives 53 cards, 29 more than the base 24; adding cards
        // gives 63, ten more; country adds no cards but two held countries; lives are 5 whenever
        // cards or country is on and 4 otherwise; only survivor makes the deck endless.
        foreach (var (toggles, expected) in new[]
        {
            (normalOnly, (53, 4, 0, false)),
            (normalOnly.Skip(1).ToArray(), (63, 5, 0, false)),
            (normalOnly.Where(x => x != "click ToggleCountry").ToArray(), (53, 5, 2, false)),
            (new string[0], (63, 5, 2, true)),
        })
        {
            // Each row restarts with the bundle and survivor owned, so every toggle list starts
            // from the same state.
            Driver.Start(1, false, "pack.all", "mode.survivor");
            Assert.Equal(expected, Play(toggles));
        }
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PackDetailPagesEachPackWithNextAndPrevious()
    {
        Driver.Start();
        Packs();
        // Each tuple holds the info button, the page image prefix and the page count.
        foreach (var (button, pages, count) in new[] { ("InfoBase", "base", 2), ("InfoNormal", "normal", 3), ("InfoCards", "cards", 3), ("InfoCountry", "country", 2) })
        {
            string first = Driver.Do("click " + button, "show");
            Assert.Contains("image Page: " + pages + "_fr_1", first);
            Assert.Contains("button Previous \"Précédent\" (disabled)", first);
            // count - 1 clicks on Next go from page 1 to the last page.
            string last = Driver.Do(Enumerable.Repeat("click Next", count - 1).Append("show").ToArray());
            Assert.Contains("image Page: " + pages + "_fr_" + count, last);
            Assert.Contains("button Next \"Suivant\" (disabled)", last);
            // One Previous returns to the page before the last, and the detail is closed before
            // the next tuple.
            Assert.Contains("image Page: " + pages + "_fr_" + (count - 1), Driver.Do("click Previous", "show", "click PackDetail/Close"));
        }
    }
}
