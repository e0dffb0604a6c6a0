/*
 * Adds three to the player's atk3Modificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryColombia : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.atk3Modificator += a_isPositive ? +3 : -3;
    }
}
