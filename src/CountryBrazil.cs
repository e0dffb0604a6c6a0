/*
 * Adds one to the player's canDefWithAtk while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryBrazil : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.canDefWithAtk += a_isPositive ? +1 : -1;
    }
}
