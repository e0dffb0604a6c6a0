/*
 * Adds two to the player's atomicBombModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryJapan : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.atomicBombModificator += a_isPositive ? +2 : -2;
    }
}
