/*
 * Adds one to the player's atkModificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryUSA : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.atkModificator += a_isPositive ? +1 : -1;
    }
}
