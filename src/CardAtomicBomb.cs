/*
 * Special attack that grows with every atomic bomb found in the play history. The base value (plus
 * the owner's count modifier) gets additionalValue per bomb found. The total is divided by the
 * current target's atomic bomb modifier when that modifier is non-zero.
 */
using System;
using UnityEngine;

public class CardAtomicBomb : ACardAtkSpecial
{
    [SerializeField]
    private int baseValue = 15; // 15 by default

    [SerializeField]
    private int additionalValue = 5; // 5 by default

    public override string Compute(string a_string)
    {
        string res = base.Compute(a_string);
        // After the base class fills card.value, this fills card.baseValue (green when upgraded)
        // and card.addValue as a plain number.
        res = res.Replace("card.baseValue", isUpgraded ? "<#00C121FF>" + valueBase + "</color>" : string.Empty + valueBase);
        res = res.Replace("card.addValue", additionalValue.ToString());
        return res;
    }

    public override int value
    {
        get
        {
            int val = 0;

            int cpt = 0;
            // Counts bombs across all history entries. For example, base 15, addition 5 and two
            // recorded bombs give 25; a target modifier of 2 then gives 12 by integer division.
            foreach (var tmpHist in Game.context.history)
                cpt += tmpHist.cards.FindAll(x => x is CardAtomicBomb).Count;

            val = valueBase + additionalValue * cpt;

            // A zero modifier means no reduction, and the check also prevents dividing by zero.
            if (Game.context.currentAtk != null && Game.context.currentAtk.target != null && Game.context.currentAtk.target.atomicBombModificator != 0)
                val /= Game.context.currentAtk.target.atomicBombModificator;

            return val;
        }
    }

    private int valueBase
    {
        get
        {
            int val = baseValue;
            if (owner != null)
            {
                val += owner.atomicBombCountModificator;
            }
            return val;
        }
    }

    public override bool isUpgraded
    {
        get { return owner != null && owner.atomicBombCountModificator != 0; }
    }

    public override void Play()
    {
        base.Play();
    }
}
