using UnityEngine;

public class CountryIndia : ACountry
{
    public GameEvent onContextChanged;

    protected override void Apply(bool a_isPositive)
    {
        // Draws two cards on both activation and deactivation, ignoring the flag; an empty deck
        // gives nothing.
        for (int i = 0; i < 2; i++)
        {
            ACard card = Game.Instance.deck.DrawFirstCard();
            if (card != null)
            {
                _player.AddCard(card);
            }
        }
        onContextChanged.Raise();
    }
}
