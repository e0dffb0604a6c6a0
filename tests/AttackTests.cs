/*
 * Checks attack arithmetic through the game's own types: the value of an AtkCombo built from a
 * base card and a combo card, and the value of an AtkFinal as its attack total minus its defence
 * total. It also checks that the owner's modifier fields raise card values only after the cards
 * are given to that player, and which cards may be combined. Each test calls Start(2) before it
 * builds any cards.
 */
using UnityEngine;
using Xunit;
using static GameTests;

/// <summary>Attack and defence values: combos, totals and the owner's upgrades; the attack screen.</summary>
public class AttackTests
{
    [Fact]
    public void AComboMultipliesItsBaseAndDefenceIsTakenOffTheTotal()
    {
        Start(2);
        ACard atk3 = Card<CardAtkBasic>(3), combo = Card<CardCombo>(2);
        // Worked values: a combo with no base is worth 0, a base alone keeps its 3, and base 3
        // with combo 2 gives 3 × 2 = 6.
        Assert.Equal((0, 3, 6), (new AtkCombo { cardCombo = combo }.value, new AtkCombo { cardBase = atk3 }.value,
            new AtkCombo { cardBase = atk3, cardCombo = combo }.value));
        var atk = new AtkFinal();
        atk.defGlobal.Add(Card<CardDefBasic>(2));
        // Defence cards alone leave the attack invalid.
        Assert.False(atk.isValid);
        atk.atkGlobal.Add(new AtkCombo { cardBase = atk3, cardCombo = combo });
        atk.atkGlobal.Add(new AtkCombo { cardBase = Card<CardAtkBasic>(1) });
        // The attack total is 6 + 1 = 7 and the defence is 2, so the value is 7 − 2 = 5.
        Assert.Equal((7, 2, 5, true), (atk.atkValue, atk.defValue, atk.value, atk.isValid));
        atk.defGlobal.Add(Card<CardDefBasic>(3));
        atk.defGlobal.Add(Card<CardDefBasic>(3));
        // The defence grows to 2 + 3 + 3 = 8, and the value goes below zero, 7 − 8 = −1, with no
        // clamp.
        Assert.Equal(-1, atk.value);
    }

    [Fact]
    public void TheOwnersUpgradesRaiseTheCardsTheyName()
    {
        Start(2);
        var cards = new ACard[] { Card<CardAtkBasic>(1), Card<CardAtkBasic>(2), Card<CardAtkBasic>(3), Card<CardAtkBasic>(4),
            Card<CardDefBasic>(1), Card<CardDefBasic>(2), Card<CardDefBasic>(3), Card<CardCombo>(2), Card<CardCombo>(3) };
        Player owner = P(0);
        owner.atkModificator = owner.defModificator = owner.comboModificator = 1;
        owner.atk2Modificator = owner.def1Modificator = owner.combo2Modificator = 2;
        owner.atk3Modificator = owner.def3Modificator = owner.combo3Modificator = 3;
        // Printed values until a player holds them.
        Assert.Equal(new[] { 1, 2, 3, 4, 1, 2, 3, 2, 3 }, System.Array.ConvertAll(cards, x => x.value));
        Give(owner, cards);
        // A kind's general modifier adds to all its cards, and a numbered one adds only to cards
        // of that printed value: attack 2 gives 2 + 1 + 2 = 5, attack 4 gives 4 + 1 = 5, and
        // defence 1 gives 1 + 1 + 2 = 4.
        Assert.Equal(new[] { 2, 5, 7, 5, 4, 3, 7, 5, 7 }, System.Array.ConvertAll(cards, x => x.value));
        Assert.All(cards, x => Assert.True(x.isUpgraded));
        // When Compute fills in card.value, an upgraded value is wrapped in a colour tag.
        Assert.Equal("<#00C121FF>5</color> sips", cards[1].Compute("card.value sips"));
        // The upgraded attack 3 (7) times the upgraded combo 3 (5) gives 35.
        Assert.Equal(35, new AtkCombo { cardBase = cards[2], cardCombo = cards[7] }.value);
        // A combo goes on an attack, and on a defence only when defences may attack.
        Assert.True(cards[0].CanBeConbined(cards[7]) && !cards[7].canBeCardBase);
        Assert.False(cards[4].CanBeConbined(cards[7]));
        owner.canAtkWithDef = 1;
        Assert.True(cards[4].CanBeConbined(cards[7]));
    }
}
