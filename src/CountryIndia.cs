using UnityEngine;

public class CountryIndia : ACountry
{
    public GameEvent onContextChanged;

    protected override void Apply(bool a_isPositive)
    {
        // Draws two cards on both activation and deactivation, ignoring the flag.
        _player.AddCard(Game.Instance.deck.DrawFirstCard());
        _player.AddCard(Game.Instance.deck.DrawFirstCard());
        onContextChanged.Raise();
    }
}
