/*
 * Adds three to the player's def3Modificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryIrak : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.def3Modificator += a_isPositive ? +3 : -3;
    }
}
