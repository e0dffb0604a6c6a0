/*
 * Adds one to the player's meteorTargetModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryNewZealand : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.meteorTargetModificator += a_isPositive ? +1 : -1;
    }
}
