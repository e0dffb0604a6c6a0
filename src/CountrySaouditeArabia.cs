/*
 * Adds two to the player's atk2Modificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountrySaouditeArabia : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.atk2Modificator += a_isPositive ? +2 : -2;
    }
}
