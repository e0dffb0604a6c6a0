/*
 * Adds three to the player's atomicBombCountModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryNorhKorea : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.atomicBombCountModificator += a_isPositive ? +3 : -3;
    }
}
