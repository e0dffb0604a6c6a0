/*
 * Adds one to the player's canAtkWithDef while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryArgentina : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.canAtkWithDef += a_isPositive ? +1 : -1;
    }
}
