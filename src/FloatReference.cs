/*
 * Reads a float from the inline ConstantValue, or from a shared FloatVariable asset when
 * UseConstant is false.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatReference
{
    public bool UseConstant = true;
    public float ConstantValue;
    public FloatVariable Variable;

    public float Value
    {
        get { return UseConstant ? ConstantValue : Variable.Value; }
    }
}
