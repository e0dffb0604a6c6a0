/*
 * Starts a game through Driver with the normal and extension packs. It moves chosen cards from the
 * scene's built deck into players' hands, plays each special card either through UI commands or by
 * calling Play directly, and checks targets, effects, the cemetery and the special history.
 * Countries given to a player change a card's target count, reach or strength, so many cards are
 * checked before and after a country is added. Give, OnTop and Country fetch cards and countries
 * by type from the scene's decks, and Defend builds an attack by hand to reach the defence screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each special card's rule and effect, on the cards of the host's scene.</summary>
public class SpecialCardTests
{
    static Context C => Game.context;
    static Player P(int a_index) => C.allPlayers[a_index];
    /// <summary>
    /// Counts every card in the hand, of any kind.
    /// </summary>
    static int Count(Player a_player) => a_player.GetCards<ACard>().Count;

    /// <summary>Bob, Hugo and Emma (seed 1) with the normal and extension cards, at Bob's turn screen.</summary>
    internal static void NewGame(int a_players = 3, bool a_country = false)
    {
        // Language option 1 is English, so the texts expected below are English. Home starts with
        // two players, so only players beyond two are added. Play is clicked twice: once on Home,
        // and once on the packs screen after the pack toggles are set.
        Driver.Start(1);
        Driver.Do("click Continue", "select Language 1");
        for (int i = 2; i < a_players; i++)
            Driver.Do("click AddPlayer");
        Driver.Do("click Play");
        Scene.packNormal.Value = Scene.packCards.Value = true;
        Scene.packCountry.Value = a_country;
        Driver.Do("click Play", "click Start");
    }

    /// <summary>The nth card of kind T (attacks: worth a_attack) that the live deck made, taken from wherever it is and given to a_player.</summary>
    internal static T Give<T>(Player a_player, int a_nth = 0, int a_attack = 3) where T : ACard
    {
        // Searches inactive children too. Basic attacks count only when worth a_attack, so a_nth
        // indexes among attacks of that value, while other kinds are taken as they come.
        T card = Scene.game.deck.GetComponentsInChildren<T>(true).Where(x => !(x is CardAtkBasic) || x.value == a_attack).ElementAt(a_nth);
        // A card without an owner skips the hand removal. The card is then taken out of the live
        // deck's list so it is held in one place only.
        card.owner?.RemoveCard(card);
        C.deck.RemoveCard(card);
        a_player.AddCard(card);
        return card;
    }

    /// <summary>Puts the nth card of kind T on top of the deck: the next one drawn.</summary>
    internal static void OnTop<T>(int a_nth = 0) where T : ACard
    {
        // Give detaches the card from wherever it was. It is then taken back out of the first hand
        // and inserted at index 0 of currentDeck, which the next draw takes.
        T card = Give<T>(P(0), a_nth);
        P(0).RemoveCard(card);
        C.deck.currentDeck.Insert(0, card);
    }

    internal static T Country<T>() where T : ACountry => Scene.game.deckCountries.GetComponentInChildren<T>();

    /// <summary>Plays a_card on the targets, runs its moves; true when it called back.</summary>
    static bool Play(ACardSpecial a_card, params Player[] a_targets)
    {
        // The callback only sets the flag. Waiting three seconds lets the card's timed moves
        // finish, so false means it did not call back in that time.
        bool done = false;
        a_card.Play(() => done = true, a_targets.ToList());
        Driver.Do("wait 3");
        return done;
    }

    [Fact]
    public void SleepIsPlayedOnAPlayerFromTheHand()
    {
        NewGame();
        P(0).ResetCards();
        Give<CardSleep>(P(0));
        Give<CardMeteor>(P(0));
        OnTop<CardDefBasic>();
        Driver.Do("click Ready");
        // A touch on the card that the system cancels ends there: a later gesture elsewhere moves nothing.
        Vector3 sleep = Camera.main.WorldToScreenPoint(Scene.gameUI.hand._cards.First(x => x.card is CardSleep).transform.position);
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Canceled })
        {
            Input.SetTouch(sleep, phase);
            EngineLoop.Frame();
        }
        Input.ClearTouch();
        Driver.Do("drag Hint DropZone");
        // The drop zone stays empty, which shows the canceled touch carried no card into the later
        // drag.
        Assert.Empty(Scene.gameUI.dropZone.cards);
        // Target1 is the first opponent, who ends up asleep with the first player as the source.
        Driver.Do("drag Sleep DropZone", "click SpecialPlay", "click Target1", "click Validate", "wait 1");

        Assert.Same(P(0), P(1).sleep.source);
        Assert.IsType<CardSleep>(C.cemetery.GetLastCard());
        // The meteor (3) no longer fits the power left (3 - 2) and Bob has no attack: his turn ends.
        Assert.Contains("Hugo, it's your turn!", Driver.Do("show"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SleepEpidemicAndNeedleMarkTheirTargets()
    {
        NewGame();
        var sleep = Give<CardSleep>(P(0));
        // Sleep offers each opponent but not its own player. An opponent already asleep is no
        // longer offered, and with both opponents asleep the card cannot be played.
        Assert.Equal(new[] { P(1), P(2) }, sleep.targetsPotential(0));
        Assert.True(Play(sleep, P(1)));
        Assert.Same(P(0), P(1).sleep.source);
        Assert.Equal(new[] { P(2) }, sleep.targetsPotential(0));
        Play(sleep, P(2));
        Assert.False(sleep.canBePlayed);

        // Needle cannot be played before any epidemic is in place.
        var needle = Give<CardNeedle>(P(0));
        Assert.False(needle.canBePlayed);
        var epidemic = Give<CardEpidemic>(P(0));
        P(0).AddCountry(Country<CountryEtiopia>());
        Assert.Equal(new[] { P(1), P(2) }, epidemic.targetsPotential(0));
        Assert.True(Play(epidemic, P(1)));
        Assert.True(P(1).epidemy.isEffective);
        Assert.Same(P(0), P(1).epidemy.source);
        // drinkGiven is 2 here. After the needle is played with Nigeria added, the second target's
        // epidemic gives 3.
        Assert.Equal(2, P(1).epidemy.drinkGiven);
        Assert.Contains(C.specialHistory, x => x.target == P(1));

        Assert.True(needle.canBePlayed);
        // Needle's first target must carry an epidemic, and only the second player does; its
        // second target may be any opponent. Once played, the first target's epidemic ends and the
        // second target has one.
        Assert.Equal(new[] { P(1) }, needle.targetsPotential(0));
        Assert.Equal(new[] { P(1), P(2) }, needle.targetsPotential(1));
        P(0).AddCountry(Country<CountryNigeria>());
        Assert.True(Play(needle, P(1), P(2)));
        Assert.False(P(1).epidemy.isEffective);
        Assert.True(P(2).epidemy.isEffective);
        Assert.Equal(3, P(2).epidemy.drinkGiven);
    }

    [Fact]
    public void MeteorEmptiesHandsAndTornadoSwapsThem()
    {
        NewGame();
        var meteor = Give<CardMeteor>(P(0));
        Assert.Equal(new[] { P(1), P(2) }, meteor.targetsPotential(0));
        // With New Zealand the meteor needs two targets. Both hands end empty, and each target
        // adds one entry to the special history.
        P(0).AddCountry(Country<CountryNewZealand>());
        Assert.Equal(2, meteor.targetNeeded.Count);
        Assert.True(Play(meteor, P(1), P(2)));
        Assert.Equal(0, Count(P(1)) + Count(P(2)));
        Assert.Equal(2, C.specialHistory.Count);

        var tornado = Give<CardTornado>(P(0));
        // Tornado's second target may be anyone at the table, its own player included.
        Assert.Equal(C.allPlayers, tornado.targetsPotential(1));
        var one = Give<CardSleep>(P(1));
        var two = Give<CardSpy>(P(2));
        // Without an upgrade, the two one-card hands are swapped.
        Assert.True(Play(tornado, P(1), P(2)));
        Assert.Equal(new ACard[] { two }, P(1).GetCards<ACard>());
        Assert.Equal(new ACard[] { one }, P(2).GetCards<ACard>());

        // Upgraded, with its owner among the targets: the owner takes the other's hand and keeps his.
        P(0).AddCountry(Country<CountryHawaii>());
        int mine = Count(P(0));
        Assert.True(Play(tornado, P(2), P(0)));
        Assert.Equal(0, Count(P(2)));
        // The owner's hand grows by exactly the one card taken from the other player.
        Assert.Equal(mine + 1, Count(P(0)));
        Assert.Contains(one, P(0).GetCards<ACard>());
    }

    [Fact]
    public void TransplantationHealsAndUnicornsCostTheOthersALife()
    {
        NewGame();
        var graft = Give<CardTransplantation>(P(0));
        // Transplantation targets only its own player, and only once that player has lost lives:
        // with none lost there is no target, and after losing 2 it targets itself.
        Assert.False(graft.canBePlayed);
        Assert.Empty(graft.targetsPotential(0));
        P(0).RemoveLifePoint(2);
        Assert.Equal(new[] { P(0) }, graft.targetsPotential(0));
        P(0).AddCountry(Country<CountryVatican>());
        Assert.True(Play(graft, P(0)));
        // Lives go from 5, less 2, to 3, and this transplantation brings them to 4.
        Assert.Equal(4, P(0).lifePoint);

        // Three are needed (two with Jamaica), counting those already played this turn.
        P(0).ResetCards();
        var first = Give<CardUnicorn>(P(0));
        var second = Give<CardUnicorn>(P(0), 1);
        Assert.False(first.canBePlayed);
        P(0).AddCountry(Country<CountryJamaican>());
        Assert.True(first.canBePlayed);
        // first is taken out of the hand before it is played. So when second is checked, one
        // unicorn is in hand and one was played this turn, which makes the two needed with
        // Jamaica.
        P(0).RemoveCard(first);
        Assert.True(Play(first, P(0)));
        // Each unicorn costs every opponent one life: 5 to 4 after the first, then 4 to 3 after
        // the second.
        Assert.Equal(4, P(1).lifePoint);
        Assert.True(second.canBePlayed);
        // With the country pack on, the second play also affects countries. The player ends with
        // 4, two of which were added by hand above.
        Scene.packCountry.Value = true;
        Assert.True(Play(second, P(0)));
        Assert.Equal(new[] { 3, 3 }, new[] { P(1).lifePoint, P(2).lifePoint });
        Assert.Equal(2, C.specialHistory.Count);
        Assert.Equal(4, P(0).GetCountries().Count);
    }

    [Fact]
    public void DrawAndDigTakeCardsFromTheDeckAndTheCemetery()
    {
        NewGame();
        var draw = Give<CardDraw>(P(0));
        Assert.Equal(new[] { P(0) }, draw.targetsPotential(0));
        P(0).AddCountry(Country<CountryMexican>());
        // With Mexico, Draw takes three cards: the deck drops by 3 and the hand grows by 3.
        int deck = C.deck.CountCards, hand = Count(P(0));
        Assert.True(Play(draw, P(0)));
        Assert.Equal(deck - 3, C.deck.CountCards);
        Assert.Equal(hand + 3, Count(P(0)));

        var dig = Give<CardDig>(P(0));
        // Dig cannot be played while the cemetery is empty.
        Assert.False(dig.canBePlayed);
        var under = Give<CardSpy>(P(1));
        var top = Give<CardSleep>(P(1));
        P(1).ResetCards();
        // The spy and sleep cards are added to the cemetery with sleep last.
        C.cemetery.AddCards(new List<ACard> { under, top });
        Assert.Equal(new[] { P(0) }, dig.targetsPotential(0));
        // A plain dig takes sleep, the last card added. The second dig, with Romania, takes the
        // remaining spy card and leaves the cemetery empty.
        Assert.True(Play(dig, P(0)));
        Assert.Same(P(0), top.owner);
        P(0).AddCountry(Country<CountryRomania>());
        Assert.True(Play(dig, P(0)));
        Assert.Same(P(0), under.owner);
        Assert.Equal(0, C.cemetery.CountCards);

        // The count is capped by the deck: one card left is still drawn, none is not.
        while (C.deck.CountCards > 1)
            C.deck.DrawFirstCard();
        // Draw still wants three with Mexico, yet a single card left allows it. With the deck
        // empty it cannot be played and offers no target.
        Assert.True(draw.canBePlayed);
        C.deck.DrawFirstCard();
        Assert.False(draw.canBePlayed);
        Assert.Empty(draw.targetsPotential(0));
    }

    [Fact]
    public void PostalCardTakesOneCardFromEachOpponentHoldingAny()
    {
        NewGame();
        P(0).ResetCards();
        var postal = Give<CardPostalCard>(P(0));
        Driver.Do("click Ready");
        // The third player's hand is cut to one spy card after Ready has run the turn start.
        P(2).ResetCards();
        Give<CardSpy>(P(2));
        Assert.Equal(new[] { P(1), P(2) }, postal.targetsPotential(0));
        int mine = Count(P(0)), hugo = Count(P(1));

        // Played twice, the second player gives one card each time, while the third gives its only
        // card once and is then skipped. The hand gains 3 and the special history holds 3 entries.
        Assert.True(Play(postal));
        Assert.True(Play(postal));
        Assert.Equal(hugo - 2, Count(P(1)));
        Assert.Equal(0, Count(P(2)));
        Assert.Equal(mine + 3, Count(P(0)));
        Assert.Equal(3, C.specialHistory.Count);
        P(1).ResetCards();
        // Once no opponent holds a card, postal cannot be played.
        Assert.False(postal.canBePlayed);
    }

    [Fact]
    public void SpyTargetsOpponentsHoldingCardsMovesNoneAndLeavesARecap()
    {
        NewGame();
        P(0).ResetCards();
        var spy = Give<CardSpy>(P(0));
        Driver.Do("click Ready");
        P(2).ResetCards();
        // Spy offers only opponents holding cards, and the third player's hand was emptied.
        Assert.Equal(new[] { P(1) }, spy.targetsPotential(0));
        int hugo = Count(P(1));

        bool done = false;
        // Spy stops on the viewer screen, and its callback runs only after ViewerFinish closes it.
        spy.Play(() => done = true, new List<Player> { P(1) });
        Driver.Do("click ViewerFinish", "wait 1");
        Assert.True(done);
        Assert.Equal(hugo, Count(P(1)));
        Assert.Contains(C.specialHistory, x => x.target == P(1));
    }

    [Fact]
    public void StealWithSpyStealsFaceUp()
    {
        NewGame();
        P(0).ResetCards();
        Give<CardSteal>(P(0));
        Give<CardSpy>(P(0));
        int hugo = Count(P(1));
        // Dragging the spy card onto the steal card combines the two before the target is chosen.
        Driver.Do("click Ready", "drag Steal DropZone", "drag Spy Steal", "click SpecialPlay", "click Target1", "click Validate");
        string shown = Driver.Do("show");
        // With spy combined, the target's cards are not shown face down.
        Assert.DoesNotContain("face down", shown);

        Driver.Do("click ?1", "click ViewerFinish", "wait 2");
        Assert.Equal(hugo - 1, Count(P(1)));
        Assert.Equal(3, C.currentPower);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void BlueCardMakesEmptyGlassesAndAtomicBombsGrow()
    {
        NewGame();
        P(0).ResetCards();
        var blue = Give<CardBlueCard>(P(0));
        var bomb = Give<CardAtomicBomb>(P(0));
        Driver.Do("click Ready", "click SpecialFinish");
        P(0).AddCountry(Country<CountrySouthAfrica>());
        Driver.Do("drag \"Blue card\" DropZone");
        // Opening the target chooser with a non-drinker at the table plays no card's sound yet.
        P(2).isDrinking = false;
        Scene.gameUI.selectCardAtk.OnButtonClick();
        Assert.DoesNotContain(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), x => x.isPlaying && x.clip.name == "SoundBLUE_CARD");
        Driver.Do("click Target1", "click Validate");
        // With South Africa held, the blue card's attack value is -2, which the recap prints as
        // emptying 2.
        Assert.Equal(-2, C.currentAtk.atkValue);
        Assert.Contains("Bob makes Hugo empty 2 full", Driver.Do("click Ready", "show"));

        // The bomb is worth 15 at first and 20 once one history entry lists it among its cards.
        // With the target holding Japan and the attacker holding North Korea, it drops to 11.
        Assert.Equal(15, bomb.value);
        C.history.Add(new Context.AtkHistory(P(0), P(1), 15, 0, 1, new List<ACard> { blue, bomb }));
        Assert.Equal(20, bomb.value);
        C.currentAtk.target = P(1);
        P(1).AddCountry(Country<CountryJapan>());
        P(0).AddCountry(Country<CountryNorhKorea>());
        Assert.Equal(11, bomb.value);
    }

    /// <summary>Bob attacks Hugo with 3 + 3; Hugo, holding only a_def, plays it from the defence screen.</summary>
    static void Defend(ACard a_def)
    {
        // The attack is placed in the context directly, with no cards dropped, so only the defence
        // step goes through the screens, which OnPlayDef(null) opens.
        C.currentAtk = new AtkFinal { attacker = P(0), target = P(1) };
        C.currentAtk.atkGlobal.Add(new AtkCombo { cardBase = Give<CardAtkBasic>(P(0)) });
        C.currentAtk.atkGlobal.Add(new AtkCombo { cardBase = Give<CardAtkBasic>(P(0), 1) });
        P(1).ResetCards();
        P(1).AddCard(a_def);
        Scene.game.OnPlayDef(null);
        Driver.Do("drag " + a_def.name + " DropZone", "click DefPlay");
    }

    static bool Shown(ScreenChoices a_screen) => a_screen.gameObject.activeSelf;

    [Fact]
    public void SabotageTakesHalfTheAttackOrAllOfItWithMongolia()
    {
        NewGame();
        P(0).ResetCards();
        var sabotage = Give<CardSabotage>(P(1));
        Defend(sabotage);
        // Half of 3 + 3 is 3, stored as defValue, and the defence selection screen stays up. With
        // Mongolia the whole attack is taken and the canceled-attack screen is shown instead.
        Assert.Equal(3, C.currentAtk.defValue);
        Assert.True(Shown(Scene.gameUI.selectDef));
        P(1).AddCountry(Country<CountryMongolie>());
        Defend(sabotage);
        Assert.True(Shown(Scene.gameUI.defCanceledAtk));
    }
}
