/*
 * Adds one to the player's sabotageModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountryMongolie : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.sabotageModificator += a_isPositive ? +1 : -1;
    }
}
