/*
 * Reads an int from the inline ConstantValue, or from a shared IntVariable asset when UseConstant
 * is false.
 */
using System;
using UnityEngine;

[Serializable]
public class IntReference
{
    public bool UseConstant = true;
    public int ConstantValue;
    public IntVariable Variable;

    public int Value
    {
        get { return UseConstant ? ConstantValue : Variable.Value; }
    }
}
