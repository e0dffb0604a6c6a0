/*
 * Plays games in the host's scene by sending text commands through Driver, then checks what was
 * printed and the shared Context. Each test begins with Start, which resets the engine, seeds it
 * with 7 and clicks through the menus into a game of two or three. Helpers then change the state
 * directly on Context's players before more commands run: Give sets hands, DeckOf sets the draw
 * pile, and Attack queues an attack. Card copies the deck's own card models through reflection.
 * Then shrinks the "show" output to the names of the active screens, so one assertion covers the
 * whole screen state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>A game, the cards viewer and Game's turn rules, through the host's scene.</summary>
public class GameTests
{
    /// <summary>
    /// G and C read the static scene and context on each access, so they follow the new objects
    /// each Driver.Start builds.
    /// </summary>
    static Game G => Scene.game;
    static Context C => Game.context;
    /// <summary>
    /// Seats follow join order: 0 and 1 are the first two players, and 2 is the one added by
    /// AddPlayer.
    /// </summary>
    internal static Player P(int a_seat) => C.allPlayers[a_seat];

    /// <summary>English menus, then a game of 2 (Iris, Alice) or 3 (Iris, Alice, Hugo): Iris's "Ready".</summary>
    internal static void Start(int a_players)
    {
        // A fixed seed gives UnityEngine.Random the same sequence on each run, and the card names
        // the tests drag depend on that deal.
        Driver.Start(7);
        // With two players, the AddPlayer slot becomes an empty command, so the sequence keeps the
        // same number of steps.
        Driver.Do("click Continue", "select Language 1", a_players > 2 ? "click AddPlayer" : "", "click Play", "click Play", "click Start");
    }

    /// <summary>A copy of the host's card model of that kind (and value), as the deck makes.</summary>
    internal static T Card<T>(int a_value = -1) where T : ACard
    {
        // cardsData is private to Deck, so it is read by reflection; the normal deck and the
        // extension deck are both searched.
        FieldInfo data = typeof(Deck).GetField("cardsData", BindingFlags.NonPublic | BindingFlags.Instance);
        // The first match wins, and a_value of -1 accepts any value: Card<CardSpy>() takes the
        // first spy, and Card<CardAtkBasic>(3) takes the first basic attack worth 3. If nothing
        // matches, First throws.
        ACard model = new[] { G.deckNormal, G.deckExtension }.SelectMany(x => (List<Deck.CardData>)data.GetValue(x))
            .First(x => x.card is T && (a_value < 0 || x.card.value == a_value)).card;
        // Each call instantiates a new copy, so two Card<CardDefBasic>(1) calls give two distinct
        // cards and the deck's model is not the one handed out.
        return Object.Instantiate(model.gameObject).GetComponent<T>();
    }

    /// <summary>
    /// ResetCards empties the hand before the cards are added in order; Give(p) with no cards
    /// leaves the player empty-handed, which several tests use to remove any defence.
    /// </summary>
    internal static void Give(Player a_player, params ACard[] a_cards)
    {
        a_player.ResetCards();
        foreach (ACard card in a_cards)
            a_player.AddCard(card);
    }

    /// <summary>
    /// The pile is replaced in place; DeckOf() with no cards empties it, which brings on the
    /// last-turn rule.
    /// </summary>
    internal static void DeckOf(params ACard[] a_cards)
    {
        C.deck.currentDeck.Clear();
        C.deck.currentDeck.AddRange(a_cards);
    }

    /// <summary>The current player attacks with a card (and a combo), as the attack screen reports it.</summary>
    static void Attack(Player a_target, ACard a_base, ACard a_combo = null)
    {
        // One AtkCombo holds the base card and its optional combo, and the selection carries the
        // target.
        var selection = new AtkSelected { target = a_target };
        selection.cards.Add(new AtkCombo { cardBase = a_base, cardCombo = a_combo });
        // The null combo is filtered out, and both cards are put in the attacker's hand first;
        // after the attack resolves the hand no longer holds them, which the drinking and discard
        // tests check.
        foreach (ACard card in new[] { a_base, a_combo }.Where(x => x != null))
            C.currentPlayer.AddCard(card);
        // Nothing is shown until the next command; "click Ready" then opens the target's turn.
        G.OnAtkChoosen(selection);
    }

    /// <summary>An epidemic from a_source on a_player, left with a_lives.</summary>
    static void Sick(Player a_player, Player a_source, int a_lives)
    {
        // A new epidemic of 6 turns, reported as "turn n/6".
        a_player.epidemy = new Player.Epidemy(a_source, 6);
        // Lives are removed as a difference: in a three-player game each player starts on 3, so
        // a_lives 1 calls RemoveLifePoint(2).
        a_player.RemoveLifePoint(a_player.lifePoint - a_lives);
    }

    static string Show() => Driver.Do("show");

    /// <summary>Runs the commands, then names the active screens.</summary>
    static string Then(params string[] a_commands)
    {
        Driver.Do(a_commands);
        // Screen headers print as "== Name ==", and the regex keeps each name, so a result such as
        // "SelectSpecial" also shows that no other screen is active.
        return string.Join(",", Regex.Matches(Driver.Do("show"), "== (\\S+) ==").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void PlaysAGameFromTheHostsCommands()
    {
        Start(3);
        // Three players start on 3 lives and 5 cards each, and 9 cards stay in the deck.
        Assert.All(C.allPlayers, p => Assert.Equal((3, 5), (p.lifePoint, p.GetCards<ACard>().Count)));
        Assert.Equal(9, C.deck.CountCards);
        Assert.Equal("SelectSpecial", Then("click Ready"));
        // Sleep on Alice, then Attack 3 with a x2 combo on her; she defends with 1 and loses a life.
        Driver.Do("drag Sleep DropZone", "click SpecialPlay", "click Target1", "click Validate", "click SpecialFinish",
            "drag \"Attack 3\" DropZone", "drag \"Combo x2\" DropZone");
        // The counter is the x2 combo applied to Attack 3: 3 × 2 = 6.
        Assert.Contains("Counter: \"6\"", Show());
        Driver.Do("click AtkTarget", "click Target1", "click Validate", "click Ready", "click PlayDef", "drag \"Defence 1\" DropZone", "click DefPlay");
        // Defence 1 takes the 6 down to 5.
        Assert.Contains("Alice still takes 5 sips", Show());
        Assert.Equal("PlayerIsSleeping", Then("click LoseLife", "click Ready"));
        // Seat 1 went from 3 lives to 2.
        Assert.Equal(2, P(1).lifePoint);
        // Hugo passes with six cards: he discards one.
        Assert.Contains("Drop 1 card(s) here.", Driver.Do("click Ok", "click Ready", "click SpecialFinish", "click AtkPass", "show"));
        Assert.Equal("PlayerTurn", Then("drag \"Attack 1\" DropZone", "click DiscardFinish"));
        // Discarding the sixth card leaves five.
        Assert.Equal(5, P(2).GetCards<ACard>().Count);
        // Alice out, Hugo on his last life: Iris's attack ends the game.
        P(1).RemoveLifePoint(2);
        P(2).RemoveLifePoint(2);
        Driver.Do("click Ready", "click SpecialFinish", "drag \"Attack 1\" DropZone");
        // The target dropped off the panels: no target, the screen stays; dropped on Hugo, he is attacked.
        Assert.Equal("SelectAtk", Then("drag Target DeckCount"));
        Driver.Do("drag Target Hugo", "click Ready", "click LoseLife");
        Assert.Contains("Iris wins the game!", Show());
        Assert.Equal("Home", Then("click Home"));
        // No error was logged during the whole game.
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SpyShowsTheCardsFaceUpInARowStealPicksUpToItsValueFaceDown()
    {
        Start(3);
        P(0).AddCard(Card<CardSpy>());
        Driver.Do("click Ready", "drag Spy DropZone", "click SpecialPlay", "click Target2", "click Validate");
        CardsViewerSelector viewer = GameUI.Instance.viewerSelector;
        string spied = Show();
        Assert.Contains("cards to pick: Attack 2 (2) [locked], Defence 2 (2) [locked], Spy#2", spied);
        Assert.Contains("ViewerFinish \"Finish\"", spied);
        // The row runs left to right, centred on the viewer's place (x 0; cards 110 wide).
        Assert.Equal(new[] { -220f, -110f, 0f, 110f, 220f }, viewer._cards.Select(x => x.objectivePosition.x));
        Driver.Do("click ViewerFinish", "wait 1", "drag Steal DropZone", "click SpecialPlay", "click Target1", "click Validate");
        string hidden = Show();
        Assert.Contains("cards to pick: ?1 [face down], ?2 [face down], ?3 [face down], ?4 [face down], ?5 [face down]", hidden);
        Assert.Contains("ViewerFinish \"0/1\"", hidden);
        // Nothing picked: Finish waits. Picking a second card with a value of 1 drops the first.
        ACard taken = viewer._cards[1].card;
        Assert.Contains("picked: ?2", Driver.Do("click ViewerFinish", "click ?1", "click ?2", "show"));
        Driver.Do("click ViewerFinish", "wait 1");
        Assert.True(P(0).GetCards<ACard>().Contains(taken));
        // The robbed player goes from 5 cards to 4; the spied-on player, who was only viewed,
        // keeps 5.
        Assert.Equal(4, P(1).GetCards<ACard>().Count);
        Assert.Equal(5, P(2).GetCards<ACard>().Count);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void DrinkingLogsTheAttackAndDiscardsItsCardsRefusingCostsALife()
    {
        Start(2);
        ACard atk = Card<CardAtkBasic>(3), combo = Card<CardCombo>(2);
        Attack(P(1), atk, combo);
        // Attack 3 with the x2 combo gives 6 sips.
        Assert.Contains("Alice is attacked for 6 sips.", Driver.Do("click Ready", "show"));
        Assert.Equal("PlayerTurn", Then("click Drink", "click Drank"));
        Context.AtkHistory drunk = C.history.Single();
        // Drinking costs no life: lifeAmount is 0, and the target keeps the 4 lives of a
        // two-player start.
        Assert.Equal((6, 0, 4), (drunk.atkAmount, drunk.lifeAmount, P(1).lifePoint));
        // The attack card and the combo both go to the cemetery and lose their owner.
        Assert.Equal((2, null), (C.cemetery.CountCards, atk.owner));
        Assert.False(P(0).GetCards<ACard>().Contains(atk));
        // Alice's turn: Iris, without defence, says she drinks, then refuses.
        Give(P(0));
        Attack(P(0), Card<CardAtkBasic>(1));
        Assert.Equal("NoCardDef", Then("click Ready"));
        Driver.Do("click Drink", "click Refuse");
        // Refusing costs one life: 4 becomes 3, recorded as lifeAmount 1.
        Assert.Equal((3, 1), (P(0).lifePoint, C.history.Last().lifeAmount));
    }

    [Fact]
    public void OverTheMaximumAfterAnAttackThePhoneComesBackToDiscard()
    {
        Start(2);
        ACard atk = Card<CardAtkBasic>(1), dropped = Card<CardAtkBasic>(5);
        // Six cards in hand; Attack adds a seventh and plays it, leaving six, one above the five
        // the discard screen brings the hand back down to.
        Give(P(0), Card<CardDefBasic>(1), Card<CardDefBasic>(2), Card<CardDefBasic>(3), Card<CardAtkBasic>(4), dropped, Card<CardCombo>(3));
        Give(P(1));
        Attack(P(1), atk);
        Assert.Contains("Iris, it's your turn!", Driver.Do("click Ready", "click LoseLife", "show"));
        Assert.Contains("Drop 1 card(s) here.", Driver.Do("click Ready", "show"));
        Assert.Contains("Alice, it's your turn!", Driver.Do("drag \"Attack 5\" DropZone", "click DiscardFinish", "show"));
        // After the discard: 5 cards in hand, the played attack and the dropped card in the
        // cemetery, and the target down from 4 lives to 3.
        Assert.Equal((5, 2, 3), (P(0).GetCards<ACard>().Count, C.cemetery.CountCards, P(1).lifePoint));
        Assert.False(P(0).GetCards<ACard>().Contains(atk) || P(0).GetCards<ACard>().Contains(dropped));
    }

    [Fact]
    public void ADeathByEpidemicEndsTheTurnThere()
    {
        Start(3);
        // Left on 1 life, the player loses the last one to the epidemic's turn.
        Sick(P(0), P(2), 1);
        Assert.Equal("PlayerHasEpidemy", Then("click Ready"));
        Assert.Equal("PlayerIsDead", Then("click LoseLife"));
        // The dead player's 5 cards are not returned, so the deck stays at 9.
        Assert.Equal((9, 5), (C.deck.CountCards, P(0).GetCards<ACard>().Count));
        // Alice, next, and Hugo can't play; Iris's seat is skipped from then on.
        Assert.Contains("Alice, it's your turn!", Driver.Do("click Ok", "show"));
        Give(P(1));
        Give(P(2));
        // Seats 1 and 2 hold no cards: seat 1's turn is passed with Ok and seat 2 passes its
        // specials, then the turn goes back to seat 1, skipping seat 0.
        Driver.Do("click Ready", "click Ok", "click Ready", "click SpecialFinish");
        Assert.Contains("Alice, it's your turn!", Show());
        // Alice dies the same way: Hugo is left alone and wins.
        Sick(P(1), P(2), 1);
        Assert.Equal("GameIsFinished", Then("click Ready", "click LoseLife"));
        Assert.Contains("Hugo wins the game!", Show());
        Assert.Equal(7, C.deck.CountCards);
    }

    [Fact]
    public void AMirrorSendsTheAttackBackItsVictimsDeathEndsATwoPlayerGame()
    {
        Start(2);
        ACard mirror = Card<CardMirror>();
        Give(P(0));
        Give(P(1), mirror);
        // Seat 0 goes from 4 lives to 1, so the attack of 2 sent back by the mirror kills it.
        P(0).RemoveLifePoint(3);
        Attack(P(1), Card<CardAtkBasic>(2));
        Assert.Contains("Mirror! Alice sends the attack back to Iris.", Driver.Do("click Ready", "click PlayDef", "drag Mirror DropZone", "click DefPlay", "click Ready", "show"));
        Assert.True(C.cemetery.GetLastCard() == mirror);
        Assert.Equal("NoCardDef", Then("click Ok"));
        Assert.Contains("Alice wins the game!", Driver.Do("click LoseLife", "show"));
    }

    [Fact]
    public void TiesAreBrokenAmongTheTiedPlayersOnly()
    {
        Start(3);
        // ComputeWinner is private; invoking it on the current game sets C.winner and
        // C.playersMostKiller.
        MethodInfo computeWinner = typeof(Game).GetMethod("ComputeWinner", BindingFlags.NonPublic | BindingFlags.Instance);
        // Iris and Alice tie on lives; Hugo, behind, took the most attacks, then Alice.
        P(2).RemoveLifePoint(1);
        // Seat 2 took the most attacks (9), but the winner is seat 1, with 4 against seat 0's 2,
        // so only tied players are compared.
        foreach ((Player target, int atk) in new[] { (P(2), 9), (P(1), 4), (P(0), 2) })
            C.history.Add(new Context.AtkHistory(P(0), target, atk, 0, 0, new List<ACard>()));
        computeWinner.Invoke(G, null);
        Assert.Equal((P(1), 1), (C.winner, C.playersMostKiller.Count));
        // Tied on attacks too: drawn among the two.
        C.history.Clear();
        // With no history, the tie is drawn between seats 0 and 1; over twenty draws, a pool that
        // included seat 2 would very likely pick it at least once.
        for (int i = 0; i < 20; i++)
        {
            computeWinner.Invoke(G, null);
            Assert.NotEqual(P(2), C.winner);
        }
    }

    [Fact]
    public void DrawingTheLastCardOfTheDeckEndsTheSpecialCards()
    {
        Start(2);
        ACard last = Card<CardDefBasic>(1);
        // Two cards are left: Draw empties the pile, the last card ends up in seat 0's hand, and
        // play moves on to choosing an attack.
        DeckOf(Card<CardDefBasic>(2), last);
        Give(P(0), Card<CardDraw>(), Card<CardAtkBasic>(1));
        Assert.Equal("SelectAtk", Then("click Ready", "drag Draw DropZone", "click SpecialPlay", "wait 1"));
        Assert.Equal((0, P(0)), (C.deck.CountCards, last.owner));
    }

    [Fact]
    public void ANewEpidemicStartsAtItsFirstTurn()
    {
        Start(2);
        // Alice's earlier epidemic is over.
        P(1).epidemy = new Player.Epidemy(P(0), 6) { currentTurn = 6 };
        DeckOf(Card<CardDefBasic>(1), Card<CardDefBasic>(1), Card<CardDefBasic>(1));
        Give(P(0), Card<CardEpidemic>());
        Driver.Do("click Ready", "drag Epidemic DropZone", "click SpecialPlay", "click Target1", "click Validate");
        // Iris has no attack card: Alice's turn, her recap, then the epidemic.
        Assert.Contains("Iris gave you an epidemic.", Driver.Do("click Ready", "show"));
        Assert.Contains("Epidemic from Iris (turn 1/6)", Driver.Do("click Ok", "show"));
        Assert.Equal("SelectSpecial", Then("click Drink"));
        // One drink later, the epidemic counter is at turn 2.
        Assert.Equal(2, P(1).epidemy.currentTurn);
    }

    [Fact]
    public void DefenceCardsLowerTheAttackOrBlockIt()
    {
        Start(2);
        Give(P(1), Card<CardDefBasic>(2));
        // With the modifier at 1, the life loss below is 2 (4 becomes 2) and is recorded as
        // lifeAmount 2.
        P(1).loseLifePointModificator = 1;
        Attack(P(1), Card<CardAtkBasic>(3), Card<CardCombo>(2));
        // Defence 2 takes the 6 from Attack 3 with the x2 combo down to 4.
        Assert.Contains("Counter: \"4\"", Driver.Do("click Ready", "click PlayDef", "drag \"Defence 2\" DropZone", "show"));
        Assert.Contains("Alice still takes 4 sips", Driver.Do("click DefPlay", "show"));
        Driver.Do("click LoseLife");
        // The cemetery holds the attack card, the combo and the defence card.
        Assert.Equal((2, 2, 3), (P(1).lifePoint, C.history.Last().lifeAmount, C.cemetery.CountCards));
        // Alice attacks Iris for 2; a Defence 3 blocks it all.
        Give(P(0), Card<CardDefBasic>(3));
        Attack(P(0), Card<CardAtkBasic>(2));
        Assert.Contains("Counter: \"0\"", Driver.Do("click Ready", "click PlayDef", "drag \"Defence 3\" DropZone", "show"));
        Assert.Equal("DefCanceledAtk", Then("click DefPlay"));
        // The attack was blocked, so seat 0 keeps its 4 lives.
        Assert.Equal(("PlayerTurn", 4), (Then("click Ok"), P(0).lifePoint));
    }

    [Fact]
    public void ChemistTurnsTheDrinkToWaterAndCancelsAnyAttackOnANonDrinker()
    {
        Start(2);
        Give(P(1), Card<CardChemist>());
        Attack(P(1), Card<CardAtkBasic>(3));
        Assert.Contains("Alice drinks 3 sips of water.", Driver.Do("click Ready", "click PlayDef", "drag Chemist DropZone", "click DefPlay", "show"));
        Driver.Do("click Drank");
        // Drinking water costs no life: lifeAmount is 0 and the 4 lives stay.
        Assert.Equal((4, 0), (P(1).lifePoint, C.history.Last().lifeAmount));
        // Iris does not drink: her chemist cancels even an attack of 9.
        P(0).isDrinking = false;
        Give(P(0), Card<CardChemist>());
        // Attack 3 with the x3 combo comes to 9, which is still cancelled for a non-drinker.
        Attack(P(0), Card<CardAtkBasic>(3), Card<CardCombo>(3));
        Assert.Equal("AtkCanceled", Then("click Ready", "click PlayDef", "drag Chemist DropZone", "click DefPlay"));
        Assert.Equal(("PlayerTurn", 4), (Then("click Ok"), P(0).lifePoint));
    }

    [Fact]
    public void ANonDrinkerEscapesAttacksUnderTheLimitAndLosesALifeToTheOthers()
    {
        Start(2);
        P(0).isDrinking = P(1).isDrinking = false;
        // No defence: 4 is under the limit (5), 5 is not.
        Give(P(1));
        Attack(P(1), Card<CardAtkBasic>(4));
        Assert.Equal("AtkCanceled", Then("click Ready"));
        Driver.Do("click Ok");
        Give(P(0));
        Attack(P(0), Card<CardAtkBasic>(5));
        Assert.Equal("AtkTooStrong", Then("click Ready"));
        Driver.Do("click Ok");
        // With defence: 6 less 1 is still 5; 4 less 1 is under. A non-drinker is not offered a drink.
        Give(P(1), Card<CardDefBasic>(1));
        Attack(P(1), Card<CardAtkBasic>(3), Card<CardCombo>(2));
        Assert.DoesNotContain("Drink", Driver.Do("click Ready", "show"));
        Assert.Equal("AtkTooStrong", Then("click PlayDef", "drag \"Defence 1\" DropZone", "click DefPlay"));
        Driver.Do("click Ok");
        Give(P(0), Card<CardDefBasic>(1));
        Attack(P(0), Card<CardAtkBasic>(4));
        Assert.Equal("AtkCanceled", Then("click Ready", "click PlayDef", "drag \"Defence 1\" DropZone", "click DefPlay"));
        // Of the four attacks, only the two that reached 5 cost a life, one for each player: both
        // go from 4 to 3.
        Assert.Equal((3, 3), (P(0).lifePoint, P(1).lifePoint));
    }

    [Fact]
    public void TheDeadAreAnnouncedThenSkipped()
    {
        Start(3);
        Give(P(1));
        P(1).RemoveLifePoint(2);
        Attack(P(1), Card<CardAtkBasic>(1));
        Assert.Contains("Alice has lost all their lives.", Driver.Do("click Ready", "click LoseLife", "show"));
        Assert.Contains("Hugo, it's your turn!", Driver.Do("click Ok", "show"));
        // Iris dies outside an attack: her next turn announces it, then Hugo plays again.
        P(0).RemoveLifePoint(3);
        // OnNextPlayer(null) moves the turn on with no command, so the death is only reported when
        // seat 0's turn comes round.
        G.OnNextPlayer(null);
        Assert.Contains("Iris has lost all their lives.", Driver.Do("click Ready", "show"));
        Assert.Contains("Hugo, it's your turn!", Driver.Do("click Ok", "show"));
    }

    [Fact]
    public void AnEmptyDeckGivesEachALastTurnThenTheAttacksTakenBreakTheTie()
    {
        Start(2);
        DeckOf();
        Give(P(0));
        Give(P(1));
        // Seat 1's attack of 3 on seat 0 counts as taken by seat 0 and breaks the tie on lives in
        // its favour.
        C.history.Add(new Context.AtkHistory(P(1), P(0), 3, 3, 0, new List<ACard>()));
        Assert.Contains("last turn for Iris!", Driver.Do("click Ready", "show"));
        Assert.Equal("CantPlay", Then("click Ok"));
        Assert.Contains("last turn for Alice!", Driver.Do("click Ok", "click Ready", "show"));
        string end = Driver.Do("click Ok", "click Ok", "show");
        Assert.Contains("Iris wins the game!", end);
        Assert.Contains("Tie on lives: the attacks decide.", end);
        // A rematch deals again.
        Assert.Equal("FirstScreen", Then("click Rematch"));
        // A new two-player deal: 14 cards in the deck, and 4 lives and 5 cards for each player.
        Assert.Equal((14, 4, 5), (C.deck.CountCards, P(0).lifePoint, P(0).GetCards<ACard>().Count));
    }
}
