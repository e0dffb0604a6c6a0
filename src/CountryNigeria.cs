/*
 * Adds one to the player's epidemyNeedleModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryNigeria : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.epidemyNeedleModificator += a_isPositive ? +1 : -1;
    }
}
