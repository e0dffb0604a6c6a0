/*
 * Asset holding one shared bool, creatable from the asset menu so several components can read the
 * same value.
 */
using UnityEngine;

[CreateAssetMenu]
public class BoolVariable : ScriptableObject
{
    public bool Value;
}
