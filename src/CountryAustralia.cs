/*
 * Adds one to the player's combo2Modificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryAustralia : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.combo2Modificator += a_isPositive ? +1 : -1;
    }
}
