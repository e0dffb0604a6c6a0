/*
 * Special attack with a negative value: minus baseDrinkGiven, minus the owner's blue card
 * modifier. The description shows the positive amount, so base 1 with modifier 1 gives value -2,
 * shown as 2.
 */
using System;
using UnityEngine;

public class CardBlueCard : ACardAtkSpecial
{
    public int baseDrinkGiven = 1;

    public override int value
    {
        get
        {
            int val = -baseDrinkGiven;
            if (owner != null)
            {
                val -= owner.blueCardModificator;
            }
            return val;
        }
    }

    public override bool isUpgraded
    {
        // Compares the base with the negated value, so the card counts as upgraded only when the
        // modifier is non-zero.
        get { return baseDrinkGiven != -value; }
    }

    public override string Compute(string a_string)
    {
        return a_string.Replace("card.value", isUpgraded ? "<#00C121FF>" + -value + "</color>" : string.Empty + -value);
    }

    public override void Play()
    {
        base.Play();
    }
}
