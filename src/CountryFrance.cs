/*
 * Adds one to the player's defModificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryFrance : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.defModificator += a_isPositive ? +1 : -1;
    }
}
