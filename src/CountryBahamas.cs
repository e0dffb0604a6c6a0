/*
 * Adds one to the player's sleepModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryBahamas : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.sleepModificator += a_isPositive ? +1 : -1;
    }
}
