/*
 * Adds one life point and raises onContextChanged on both activation and deactivation.
 */
using UnityEngine;

internal class CountryCanadian : ACountry
{
    public GameEvent onContextChanged;

    protected override void Apply(bool a_isPositive)
    {
        _player.AddLifePoint(1);
        onContextChanged.Raise();
    }
}
