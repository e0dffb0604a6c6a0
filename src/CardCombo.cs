/*
 * Combo card that multiplies a base card inside an AtkCombo. Its multiplier is the serialized
 * value plus the owner's general combo modifier, plus the specific one when the base is 2 or 3. It
 * can never be used as a base card.
 */
using UnityEngine;


public class CardCombo : ACard
{
    [SerializeField]
    private int multiplicatorValue = 2;

    public override int value
    {
        get {
            var val = multiplicatorValue;
            if (owner != null)
            {
                val += owner.comboModificator;
                // Picked from the serialized base. For example, base 2 with comboModificator 1 and
                // combo2Modificator 1 gives a multiplier of 4.
                if (multiplicatorValue == 2)
                    val += owner.combo2Modificator;
                else if (multiplicatorValue == 3)
                    val += owner.combo3Modificator;
            }
            return val; 
        }
    }

    public override ECardType type
    {
        get{ return ECardType.COMBO; }
    }

    public override bool isSolo
    {
        get { return false; }
    }

    public override bool canBeCardBase {
        get { return false; }
    }

    public string cardName = string.Empty;

    protected override string _name {
        get { return cardName; }
    }

    protected override string _description {
        get { return Compute(LocalizationManager.Localize("CARD_COMBO_DESC")); }
    }
    public override bool isUpgraded
    {
        get { return multiplicatorValue != value; }
    }

    protected override int order
    {
        get { return (int)EOrder.COMBO; }
    }
}
