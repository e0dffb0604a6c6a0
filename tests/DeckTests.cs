/*
 * Builds a deck from a reference deck whose private card list holds one attack-card model and a
 * count. The tests then check shuffling, drawing until empty, refilling an infinite deck from the
 * context's cemetery, and when the deck-changed event is raised relative to the card leaving.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DeckTests
{
    static Deck MakeDeck(int a_count)
    {
        EngineLoop.Reset();
        GameObject model = EngineLoop.NewPrefab("Card Atk");
        model.AddComponent<CardAtkBasic>();
        Deck reference = new GameObject("Reference").AddComponent<Deck>();
        var data = new Deck.CardData { card = model.GetComponent<ACard>(), count = a_count };
        // cardsData is non-public, so reflection fills the reference deck's list. CreateDeck then
        // builds the new deck from it, and the count assertions below show one child card per
        // counted copy.
        typeof(Deck).GetField("cardsData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(reference, new List<Deck.CardData> { data });
        Deck deck = new GameObject("Deck").AddComponent<Deck>();
        deck.CreateDeck(new List<Deck> { reference });
        return deck;
    }

    [Fact]
    public void BuiltFromModelsShuffledAndDrawnUntilEmpty()
    {
        Deck deck = MakeDeck(3);
        deck.ShuffleAllCards();

        Assert.Equal(3, deck.CountCards);
        Assert.Equal(3, deck.transform.childCount);
        var drawn = new HashSet<ACard> { deck.DrawFirstCard(), deck.DrawFirstCard(), deck.DrawFirstCard() };
        Assert.Equal(3, drawn.Count);
        Assert.DoesNotContain(null, drawn);
        // With no cards left, IsThereCardsEnougth(1) is false and a further draw returns null
        // instead of throwing.
        Assert.False(deck.IsThereCardsEnougth(1));
        Assert.Null(deck.DrawFirstCard());
    }

    [Fact]
    public void SurvivorDeckRefillsFromItsRemovedCards()
    {
        Deck deck = MakeDeck(2);
        deck.isInfinite = true;
        // The infinite deck is checked against Game.context's cemetery, so a fresh Context is set
        // before any draw.
        Game.context = new Context();
        ACard first = deck.DrawFirstCard();
        ACard held = deck.DrawFirstCard();
        Game.context.cemetery.AddCard(first);

        Assert.True(deck.IsThereCardsEnougth(1));
        // Only the discarded card comes back, and it leaves the discard pile; the held one does not.
        Assert.Equal(first, deck.DrawFirstCard());
        Assert.Equal((0, 0), (deck.CountCards, Game.context.cemetery.CountCards));
        Assert.Null(deck.DrawFirstCard());
    }

    [Fact]
    public void DeckChangedIsRaisedAfterTheCardLeaves()
    {
        Deck deck = MakeDeck(2);
        int seen = -1;
        // The handler reads CountCards at the moment the event fires. Reading 1 out of 2 shows the
        // event is raised after the drawn card has left the deck.
        EventManager.Instance.Register(ETrigger.OnDeckChanged, () => seen = deck.CountCards);

        deck.DrawFirstCard();

        Assert.Equal(1, seen);
    }
}
