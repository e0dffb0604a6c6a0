/*
 * Drives the menu scenes through Driver commands and checks the printed scene dump, PlayerPrefs
 * and live components. It covers the start warning and its music, the home screen's player-list
 * rules, the tutorial pager, a player's info panel during a game, music play, stop and fade, the
 * clip orders of AudioResource, and camera shake, dragging and the pay example. Small helpers find
 * the single AudioSource playing a clip, count matches in a dump, step frames and build clip
 * resources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, players, rules pages, player display, sound, camera, drag, links and the pay example through the host's scene; the home's player rules and the clip orders.</summary>
public class MenuTests
{
    /// <summary>
    /// Returns the audio manager's source that is playing the named clip, or null. SingleOrDefault
    /// throws if two sources play it at once, so a doubled start fails.
    /// </summary>
    static AudioSource Playing(string a_clip) => AudioManager.Instance.GetComponentsInChildren<AudioSource>().SingleOrDefault(x => x.isPlaying && x.clip.name == a_clip);

    /// <summary>
    /// Splitting gives one more piece than there are matches: "a,b,c" split on "," is three pieces,
    /// which means two matches.
    /// </summary>
    static int Count(string a_text, string a_part) => a_text.Split(a_part).Length - 1;

    static void Frames(int a_count)
    {
        for (int i = 0; i < a_count; i++)
            EngineLoop.Frame();
    }

    /// <summary>
    /// Builds an unsaved AudioResource of the given type with a_count clips named c0, c1 and so on,
    /// each 44100 mono samples at 44100 Hz, one second long.
    /// </summary>
    static AudioResource Clips(AudioResource.EAudioType a_type, int a_count)
    {
        var r = ScriptableObject.CreateInstance<AudioResource>();
        r.type = a_type;
        for (int i = 0; i < a_count; i++)
            r.clips.Add(AudioClip.Create("c" + i, 44100, 1, 44100, false));
        return r;
    }

    [Fact]
    public void StartShowsTheWarningWithMusicThenHome()
    {
        Driver.Start();
        Assert.Contains("== Warning ==", Driver.Do("show"));
        Assert.NotNull(Playing("Music"));
        Assert.Contains("== Home ==", Driver.Do("click Continue", "show"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HomeAddsRenamesTogglesRemovesAndRefusesPlayUnderTheMinimum()
    {
        Driver.Start();
        // Name#1 and Drinking#2 address the first and second player rows. Home starts with two
        // players and AddPlayer makes three, hence three distinct names.
        Driver.Do("click Continue", "click AddPlayer", "type Name#1 Zoe", "click Drinking#2");
        List<PlayerConfig> players = MenuController.Instance.players;
        Assert.Equal(3, players.Select(x => x.name).Distinct().Count());
        Assert.Equal(("Zoe", true, false), (players[0].name, players[0].isDrinking, players[1].isDrinking));
        // The list is saved straight away, and the drinking flag is stored as the string "False".
        Assert.Equal((3, "Zoe", "False"), (PlayerPrefs.GetInt("playerCount"), PlayerPrefs.GetString("player0Name"), PlayerPrefs.GetString("player1IsDrinking")));
        // The switched-off drinking toggle is printed as a slider at 0.
        Assert.Contains("slider Drinking#2 = 0.00", Driver.Do("show"));

        // Removing two of the three players leaves one, which is under the minimum, so Play stays
        // on Home. Adding one back lets Play open the packs screen.
        string refused = Driver.Do("click Remove#3", "click Remove#2", "click Home/Play", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("playerCount"));
        Assert.Contains("== Home ==", refused);
        Assert.DoesNotContain("== Packs ==", refused);
        Assert.Contains("== Packs ==", Driver.Do("click AddPlayer", "click Home/Play", "show"));
    }

    [Fact]
    public void HomeLoadsSavedPlayersUpToTheMinimumAndAddsAtMostEightUnusedNames()
    {
        Driver.Start();
        // Saved prefs for one non-drinking player are set before Home opens, so they are loaded
        // and then padded to the two-player minimum.
        PlayerPrefs.SetInt("playerCount", 1);
        PlayerPrefs.SetString("player0Name", "Zoe");
        PlayerPrefs.SetString("player0IsDrinking", "False");
        Driver.Do("click Continue");
        List<PlayerConfig> players = MenuController.Instance.players;
        Assert.Equal(("Zoe", false, 2), (players[0].name, players[0].isDrinking, players.Count));

        // Seven presses from two players would give nine, but the list stops at eight. Every added
        // name comes from playerNamePool, and none repeats.
        Driver.Do(Enumerable.Repeat("click AddPlayer", 7).ToArray());
        Assert.Equal(8, players.Count);
        Assert.Equal(8, players.Select(x => x.name).Distinct().Count());
        Assert.Subset(Object.FindObjectOfType<HomeController>().playerNamePool.ToHashSet(), players.Skip(1).Select(x => x.name).ToHashSet());
        // Back from another screen, the same list is shown again.
        Assert.Equal(8, Count(Driver.Do("click Rules", "click Tuto/Close", "show"), "input Name#"));
    }

    [Fact]
    public void TutorialPagesFollowDotsNextPreviousAndTheLanguage()
    {
        Driver.Start();
        string page = Driver.Do("click Continue", "click Rules", "show");
        // Tutorial images are picked by language and page, so tuto_fr_1 is French page 1. Previous
        // is disabled on the first page.
        Assert.Contains("image Page: tuto_fr_1", page);
        Assert.Contains("button Previous \"Précédent\" (disabled)", page);
        // There are five dot buttons, and dots are lit up to the current page: one on page 1 and
        // four on page 4 below.
        Assert.Equal((5, 1), (Count(page, "button Chip(Clone)"), Count(page, "image Lit")));

        // Chip#4 jumps to page 4 and Next moves to page 5, the last one, where Next is disabled.
        page = Driver.Do("click Chip(Clone)#4", "click Next", "show");
        Assert.Contains("image Page: tuto_fr_5", page);
        Assert.Contains("button Next \"Suivant\" (disabled)", page);
        page = Driver.Do("click Previous", "show");
        Assert.Contains("image Page: tuto_fr_4", page);
        Assert.Equal(4, Count(page, "image Lit"));

        Assert.Contains("image Page: tuto_en_1", Driver.Do("click Tuto/Close", "select Language 1", "click Rules", "show"));
        // The info-cards viewer opened from the packs screen uses the same pager with its cards_
        // image set, in the chosen language.
        Assert.Contains("image Page: cards_en_1", Driver.Do("click Tuto/Close", "click Home/Play", "click InfoCards", "show"));
    }

    [Fact]
    public void TappingAPlayersPanelShowsLivesCardsEffectsAndCountries()
    {
        // Seed 3 fixes the random deal, so the counts the panel prints repeat from run to run.
        Driver.Start(3);
        Driver.Do("click Continue", "click Home/Play");
        Scene.packCountry.Value = true; // this game with countries
        Driver.Do("click Packs/Play", "click Start", "click Ready", "click Ok");
        List<Player> players = Game.context.allPlayers;
        // Effects are set by hand on the second player: a sleep and an epidemic, both sourced from
        // the first player. The epidemic is built with 3, and the panel prints 2 turns left for
        // it.
        players[1].sleep = new Player.Effect(players[0]);
        players[1].epidemy = new Player.Epidemy(players[0], 3);

        string shown = Driver.Do("click " + players[1].name, "show");
        Assert.Contains("== PlayerDisplay ==", shown);
        Assert.Contains("text Cards#1: \"5\"", shown);
        Assert.Contains("text Lives: \"5\"", shown);
        Assert.Contains("text EpidemyText: \"Épidémie : encore 2 tour(s).\"", shown);
        Assert.Contains("text SleepText:", shown);
        Assert.Contains("text CountryCount#1: \"1\"", shown);
        // Country names go through the localization table, so the expected text is looked up the
        // same way.
        Assert.Contains(LocalizationManager.Localize(players[1].GetCountries()[0].name), shown);
        // A press that starts off the panel and ends on it is no tap.
        Assert.DoesNotContain("== PlayerDisplay ==", Driver.Do("click Back", "drag Hint " + players[1].name, "show"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void MusicPlaysRestartsStopsAndFadesOut()
    {
        Driver.Start();
        AudioPlayer music = Scene.menu.player;
        // Keeps the source that started with the music so its playback time can be read after
        // later calls.
        AudioSource source = Playing("Music");
        // After a one-second wait, Play() leaves the running source alone so its time keeps what
        // elapsed, while Play(true) restarts it at zero.
        Driver.Do("wait 1");
        music.Play();
        Assert.True(source.time >= 1);
        music.Play(true);
        Assert.Equal(0f, Playing("Music").time);
        music.Stop();
        Assert.Null(Playing("Music"));

        music.Play();
        // Stop(true, 1f) fades over one second: after 30 frames the volume lies between 0.3 and
        // 0.7, and after another second the source has stopped. A later Play starts it again.
        music.Stop(true, 1f);
        Frames(30);
        Assert.InRange(Playing("Music").volume, 0.3f, 0.7f);
        Driver.Do("wait 1");
        Assert.Null(Playing("Music"));
        music.Play();
        Assert.NotNull(Playing("Music"));
    }

    [Fact]
    public void ClipOrdersListRandomAndSpecific()
    {
        EngineLoop.Reset();
        // The fixed seed makes the Random resource's order repeatable.
        Random.InitState(1);
        AudioResource list = Clips(AudioResource.EAudioType.List, 3);
        // A List resource returns its clips in order and wraps around: 0, 1, 2, then 0 again.
        Assert.Equal(new[] { 0, 1, 2, 0 }, Enumerable.Range(0, 4).Select(_ => list.clips.IndexOf(list.GetClip())));

        AudioResource random = Clips(AudioResource.EAudioType.Random, 3);
        int[] order = Enumerable.Range(0, 9).Select(_ => random.clips.IndexOf(random.GetClip())).ToArray();
        // Random hands out every clip once in each pass of three, in an order that differs from
        // plain list order.
        Assert.All(order.Chunk(3), pass => Assert.Equal(3, pass.Distinct().Count()));
        Assert.NotEqual(new[] { 0, 1, 2, 0, 1, 2, 0, 1, 2 }, order);

        AudioResource specific = Clips(AudioResource.EAudioType.Specific, 3);
        specific.startIndex = 1;
        // Specific returns the clip at startIndex on every call.
        Assert.Equal((specific.clips[1], specific.clips[1]), (specific.GetClip(), specific.GetClip()));
        // Out of range: a random clip, the last one included, kept for the next calls.
        var picked = new HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            // startIndex is set again on each pass so that every pass hits the out-of-range case.
            // Over 30 passes, each of the three indexes must come up at least once.
            specific.startIndex = 9;
            AudioClip clip = specific.GetClip();
            Assert.Same(clip, specific.GetClip());
            picked.Add(specific.clips.IndexOf(clip));
        }
        Assert.Equal(new[] { 0, 1, 2 }, picked.OrderBy(x => x));

        // An empty List resource returns null and logs one error, the only error in this test.
        Assert.Null(Clips(AudioResource.EAudioType.List, 0).GetClip());
        Assert.Single(Debug.errors);
    }

    [Fact]
    public void ShakeDragLinkVersionAndPlatformObjects()
    {
        Driver.Start(3);
        string home = Driver.Do("click Continue", "show");
        // Home shows the version text and a Quit button but no Rate button in this host.
        Assert.Contains("text Version: \"v 1.0\"", home);
        Assert.Contains("button Quit", home);
        Assert.DoesNotContain("button Rate", home);
        // Website opens its link through OpenURL, which the host prints.
        Assert.Contains("OpenURL: https://example.com/", Driver.Do("click Website"));
        // Dragging Token onto Logo leaves it at the position printed as 540,960.
        Assert.Contains("draggable Token at 540,960", Driver.Do("drag Token Logo", "show"));

        // The attack card is named by its French label because the language is not switched in
        // this test.
        Driver.Do("click Home/Play", "click Packs/Play", "click Start", "click Ready", "drag \"Attaque 2\" DropZone");
        Vector3 rest = Camera.main.transform.position;
        // Finishing the attack selection with no target shakes the camera. It has moved after 10
        // frames and is back at rest after three seconds, with the selection screen still shown.
        Scene.gameUI.selectCardAtk.OnFinished(); // cards dropped, no target chosen
        Frames(10);
        Assert.NotEqual(rest, Camera.main.transform.position);
        Driver.Do("wait 3");
        Assert.Equal(rest, Camera.main.transform.position);
        Assert.Contains("== SelectAtk ==", Driver.Do("show"));
    }

    [Fact]
    public void PayExampleShowsTheUnpaidAnswer()
    {
        // a_pay starts the host on the pay example.
        Driver.Start(a_pay: true);
        string shown = Driver.Do("type Product coins", "click Call Pay", "show");
        Assert.Contains("Product: coins", shown);
        // No product was marked paid at start, so the pay call ends in an error response.
        Assert.Contains("Last response: Error:", shown);
    }
}
