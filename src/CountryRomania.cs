/*
 * Adds one to the player's digCardModificator while active; deactivation removes it.
 */
using UnityEngine;

internal class CountryRomania : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.digCardModificator += a_isPositive ? +1 : -1;
    }
}
