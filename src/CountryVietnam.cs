/*
 * Adds two to the player's def1Modificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryVietnam : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.def1Modificator += a_isPositive ? +2 : -2;
    }
}
