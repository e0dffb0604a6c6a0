/*
 * Asset holding one shared int, creatable from the asset menu so several components can read the
 * same value.
 */
using UnityEngine;

[CreateAssetMenu]
public class IntVariable : ScriptableObject
{
    public int Value;
}
