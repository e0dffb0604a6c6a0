using UnityEngine;

public class CountryRussia : ACountry
{

    protected override void Apply(bool a_isPositive)
    {
        // A positive value makes spy cards steal, with the target's cards face up.
        _player.stealWithViewModificator += a_isPositive ? +1 : -1;
    }
}
