/*
 * Lowers unicornModificator by one while active, so unicorn cards need one fewer.
 */
using UnityEngine;

public class CountryJamaican : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        _player.unicornModificator += a_isPositive ? -1 : 1;
    }
}
