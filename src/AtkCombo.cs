/*
 * Pairs a base card with an optional combo card. The value is 0 without a base, otherwise the base
 * value, multiplied by the combo value when present (3 × 2 = 6).
 */
using UnityEngine;

public class AtkCombo
{
    public ACard cardBase = null;
    public ACard cardCombo = null;

    public int value
    {
        get
        {
            if (cardBase == null)
                return 0;
            else if (cardCombo == null)
                return cardBase.value;
            else
                return cardBase.value * cardCombo.value;
        }
    }
}
