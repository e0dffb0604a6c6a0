/*
 * Plays four-player games set up with the SpecialCardTests helpers and checks the target choosers
 * of the attack and special screens: which players are offered, how presses add and drop picks,
 * and when Validate becomes usable. State reads the open chooser through Scene.Get and renders its
 * pressed buttons as 1-based positions in listPlayerSelectable order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SpecialCardTests;

/// <summary>The target choosers of the attack and special screens: who is offered, what a press does, when Validate opens.</summary>
public class TargetTests
{
    static Context C => Game.context;
    static Player P(int a_index) => C.allPlayers[a_index];

    /// <summary>The open chooser's pressed buttons (1-based) and whether Validate can be pressed, e.g. "1,3 valid".</summary>
    static string State(AScreen a_screen)
    {
        // The selector and its parts are read by field name, so renaming those fields breaks
        // State.
        object selector = Scene.Get(a_screen, "targetSelector");
        var buttons = (SelectTargetButton[])Scene.Get(selector, "selectButtons");
        bool valid = ((Button)Scene.Get(selector, "validateButton")).interactable;
        // For example, buttons 1 and 3 pressed with Validate usable gives "1,3 valid", while no
        // press and no usable Validate gives an empty string.
        return string.Join(",", Enumerable.Range(1, buttons.Length).Where(i => buttons[i - 1].isPressed)) + (valid ? " valid" : "");
    }

    [Fact]
    public void AttackTargetsLivingOthersAndNonDrinkersFromFive()
    {
        NewGame(4);
        P(2).isDrinking = false;
        P(3).RemoveLifePoint(10);
        P(0).ResetCards();
        Give<CardAtkBasic>(P(0), 0, 4);
        Give<CardAtkBasic>(P(0), 0, 1);
        var atk = Scene.gameUI.selectCardAtk;
        Driver.Do("click Ready", "click SpecialFinish", "drag \"Attack 4\" DropZone", "click AtkTarget");
        // P(2) does not drink and P(3) has lost ten lives, so with Attack 4 only P(1) is offered,
        // and the player itself is not.
        Assert.Equal(new[] { P(1) }, SelectTargetAtk.listPlayerSelectable);
        Assert.Equal("", State(atk));

        // After the cancel Attack 1 is dropped as well; the attack validated below has value 5,
        // and the non-drinker P(2) is now offered.
        Driver.Do("click Cancel", "drag \"Attack 1\" DropZone", "click AtkTarget");
        Assert.Equal(new[] { P(1), P(2) }, SelectTargetAtk.listPlayerSelectable);
        // Only one pick is held: pressing another target moves it, and pressing the picked one
        // again clears it and disables Validate.
        Driver.Do("click Target1");
        Assert.Equal("1 valid", State(atk));
        Driver.Do("click Target2");
        Assert.Equal("2 valid", State(atk));
        Driver.Do("click Target2");
        Assert.Equal("", State(atk));

        Driver.Do("click Target2", "click Validate");
        // Button 2 is the second offered player, P(2).
        Assert.Same(P(2), C.currentAtk.target);
        Assert.Equal(5, C.currentAtk.atkValue);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SpecialTargetsNeedTheirCountAndTheNeedleAnInfectedFirst()
    {
        NewGame(4);
        P(0).ResetCards();
        Give<CardNeedle>(P(0));
        Give<CardTornado>(P(0));
        P(0).AddCountry(Country<CountryAntartic>());
        // P(2) becomes the infected player, and the needle lists it first.
        P(2).epidemy = new Player.Epidemy(P(1), 6);
        var special = Scene.gameUI.selectCardSpecial;
        Driver.Do("click Ready", "click Ok", "drag Needle DropZone", "click SpecialPlay");
        Assert.Equal(new[] { P(2), P(1), P(3) }, SelectTargetSpe.listPlayerSelectable);
        // A first pick that is not the infected player is refused, so nothing is pressed.
        Driver.Do("click Target2");
        Assert.Equal("", State(special));
        Driver.Do("click Target1");
        Assert.Equal("1", State(special));
        Driver.Do("click Target2");
        Assert.Equal("1,2 valid", State(special));
        // Over the count the needle drops its second pick, keeping the infected one.
        Driver.Do("click Target3");
        Assert.Equal("1,3 valid", State(special));
        Driver.Do("click Validate", "wait 1");
        // Button 3 is P(3), whose epidemy is effective after the wait.
        Assert.True(P(3).epidemy.isEffective);

        // Otherwise the oldest pick goes.
        var emma = P(2).GetCards<ACard>();
        Driver.Do("drag Tornado DropZone", "click SpecialPlay");
        // The tornado offers every player, the player itself included.
        Assert.Equal(C.allPlayers, SelectTargetSpe.listPlayerSelectable);
        Assert.Equal("", State(special));
        // With a count of two, pressing 1, 3 and 4 drops pick 1.
        Driver.Do("click Target1", "click Target3", "click Target4");
        Assert.Equal("3,4 valid", State(special));
        // Unpressing one leaves a single pick and Validate disabled.
        Driver.Do("click Target3");
        Assert.Equal("4", State(special));
        Driver.Do("click Target3", "click Validate", "wait 1");
        // Buttons 3 and 4 are P(2) and P(3); afterwards P(3) holds the card list that P(2) held
        // before.
        Assert.Equal(emma, P(3).GetCards<ACard>());
        Assert.Empty(Debug.errors);
    }
}
