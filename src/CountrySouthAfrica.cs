/*
 * Adds one to the player's blueCardModificator while active; deactivation removes it.
 */
using UnityEngine;

public class CountrySouthAfrica : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.blueCardModificator += a_isPositive ? +1 : -1;
    }
}
