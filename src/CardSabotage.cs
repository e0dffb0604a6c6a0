/*
 * Defense special card that cancels half the current attack total, rounded down. Once the owner's
 * sabotage modifier is positive, it cancels the whole total. For example, attack 7 gives 3, or 7
 * when upgraded.
 */
using UnityEngine;

public class CardSabotage : ACardDefSpecial
{
    public string boostedDescription = string.Empty;

    public override int value
    {
        get
        {
            int val = 0;
            if (isUpgraded)
                val = Game.context.currentAtk.atkValue;
            else
                val = Game.context.currentAtk.atkValue / 2;

            return val;
        }
    }

    public override bool isUpgraded
    {
        get { return owner != null && owner.sabotageModificator > 0; }
    }

    protected override string _description
    {
        get
        {
            // The boosted text is returned as stored, without localization or placeholder filling.
            if (isUpgraded)
                return boostedDescription;
            else
                return base._description;
        }
    }

    public override void Play()
    {
        base.Play();
    }
}
