/*
 * Basic attack card that combines with combo cards. Its value is the serialized base plus the
 * owner's general attack modifier, plus the matching specific modifier when the base is 2 or 3.
 * For example, base 3 with atkModificator 1 and atk3Modificator 2 gives 6.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;

public class CardAtkBasic : ACardAtk {

    [SerializeField]
    private int atkValue = 2;

    public override int value
    {
        get {
            var val = atkValue;
            if (owner != null)
            {
                val += owner.atkModificator;
                // The specific modifier is picked from the serialized base, not from the modified
                // value, so any other base gets only the general modifier.
                if (atkValue == 2)
                    val += owner.atk2Modificator;
                else if (atkValue == 3)
                    val += owner.atk3Modificator;
            }
            return val;
        }
    }

    public override ECardType type
    {
        get { return ECardType.ATK; }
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
        get { return Compute(LocalizationManager.Localize("CARD_ATK_BASIC_DESC")); }
    }

    public override bool isUpgraded
    {
        // Upgraded only when upgrades changed the value; a net change of zero is not upgraded.
        get { return atkValue != value; }
    }

	/**
	 * Combination
	 **/
	public override Type[] typeCombined
	{
		get { return new Type[]{ typeof(CardCombo) }; }
	}

    protected override int order
    {
        get { return (int)EOrder.BASIC; }
    }
}
