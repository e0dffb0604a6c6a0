using UnityEngine;

public class CountryRussia : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        // A positive value makes spy and steal cards play visibly.
        _player.stealWithViewModificator += a_isPositive ? +1 : -1;
    }
}
