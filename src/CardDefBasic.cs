/*
 * Basic defense card that reduces an attack by its serialized value plus the owner's defense
 * modifiers. A specific modifier is added only when the base is 1 or 3. It combines with combo
 * cards only while the owner's canAtkWithDef is positive.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;

public class CardDefBasic : ACardDef
{

    [SerializeField]
    private int reductionValue = 1;

    public override int value
    {
        get
        {
            var val = reductionValue;
            if (owner != null)
            {
                val += owner.defModificator;
                // For example, base 1 with defModificator 1 and def1Modificator 1 gives 3, while
                // base 2 would get only the general modifier.
                if (reductionValue == 1)
                    val += owner.def1Modificator;
                else if (reductionValue == 3)
                    val += owner.def3Modificator;
            }
            return val;
        }
    }

    public override bool isSolo
    {
        get { return false; }
    }

    public string cardName = string.Empty;

    protected override string _name {
        get { return cardName; }
    }

    protected override string _description {
        get { return Compute(LocalizationManager.Localize("CARD_DEF_BASIC_DESC")); }
    }
    public override bool isUpgraded
    {
        get { return reductionValue != value; }
    }
    /**
	 * Combination
	 **/
    public override Type[] typeCombined
    {
        get 
        {
            // Checked on every read, so the permission follows the owner's current state. A card
            // without an owner never combines.
            if (owner != null && owner.canAtkWithDef > 0)
                return new Type[] { typeof(CardCombo) };
            else
                return base.typeCombined; 
        }
    }

    protected override int order
    {
        get { return (int)EOrder.DEF; }
    }
}
