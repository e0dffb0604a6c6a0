/*
 * Collects one attack: the attacker's combos, the target's defense cards, a water flag and a
 * resolution. Its value is total attack minus total defense, recomputed on each read, and it can
 * be negative. For example, combos worth 6 and 2 against defense 3 give 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtkFinal
{
    public List<AtkCombo> atkGlobal = new List<AtkCombo>();
    public List<ACard> defGlobal = new List<ACard>();
    public Player attacker = null;
    public Player target = null;
    public bool isWater = false;
    public EAtkResolution resolution;

    public int value
    {
        get
        {
            return atkValue - defValue;
        }
    }

    public int atkValue
    {
        get
        {
            var val = 0;
            foreach (var tmpAtk in atkGlobal)
            {
                val += tmpAtk.value;
            }
            return val;
        }
    }

    public int defValue
    {
        get
        {
            var val = 0;
            foreach (var tmpDef in defGlobal)
            {
                val += tmpDef.value;
            }
            return val;
        }
    }

    public bool isValid
    {
        get
        {
            // Valid once at least one combo is present; defense cards alone do not make an attack.
            return atkGlobal.Count > 0;
        }
    }
}
