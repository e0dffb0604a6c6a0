/*
 * Adds one to the player's epidemyGiveModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryEtiopia : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.epidemyGiveModificator += a_isPositive ? +1 : -1;
    }
}
