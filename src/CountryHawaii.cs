/*
 * Adds one to tornadoModificator while active, which upgrades the player's tornado cards.
 */
using UnityEngine;

public class CountryHawaii : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.tornadoModificator += a_isPositive ? +1 : -1;
    }
}
