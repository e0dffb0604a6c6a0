/*
 * Reads a bool from the inline ConstantValue, or from a shared BoolVariable asset when UseConstant
 * is false.
 */
using System;
using UnityEngine;

[Serializable]
public class BoolReference
{
    public bool UseConstant = true;
    public bool ConstantValue;
    public BoolVariable Variable;

    public bool Value
    {
        get { return UseConstant ? ConstantValue : Variable.Value; }
    }
}
