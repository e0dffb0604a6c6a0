/*
 * Adds one to the player's powerModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryAntartic : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.powerModificator += a_isPositive ? +1 : -1;
    }
}
