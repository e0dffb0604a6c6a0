/*
 * Asset holding one shared float, creatable from the asset menu so several components can read the
 * same value.
 */
using UnityEngine;

[CreateAssetMenu]
public class FloatVariable : ScriptableObject
{
    public float Value;
}
