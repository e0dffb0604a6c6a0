/*
 * Adds one to gainLifePointModificator while active, raising transplantation healing by one.
 */
using UnityEngine;

internal class CountryVatican : ACountry
{
    protected override void Apply(bool a_isPositive)
    {
        _player.gainLifePointModificator += a_isPositive ? +1 : -1;
    }
}
