/*
 * Adds one to stealCardsModificator while active, raising the player's steal card value.
 */
using UnityEngine;

internal class CountryChina : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.stealCardsModificator += a_isPositive ? +1 : -1;
    }
}
