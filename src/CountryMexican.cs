/*
 * Adds one to the player's drawCardSpecialModificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryMexican : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.drawCardSpecialModificator += a_isPositive ? +1 : -1;
    }
}
