using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the drawn cards to the current player, shows them being drawn, then hides.
/// </summary>
public class ScreenDrawCard : AScreenSimple<FinishedCallback>
{
    /// <summary>
    /// Null entries (draws past the end of the deck) are skipped; with nothing left the screen
    /// hides at once.
    /// </summary>
    public void Show(onFinished a_onFinishedDelegate, List<ACard> a_cards)
    {
        base.Show(a_onFinishedDelegate);

        List<ACard> cards = a_cards.FindAll(x => x != null);
        if (cards.Count == 0)
        {
            Hide();
            return;
        }

        for (int i = 0; i < cards.Count; i++)
        {
            Game.context.currentPlayer.AddCard(cards[i]);
            // Animations are spaced half a second apart; the last draw hides the screen.
            GameUI.Instance.drawingBoard.LaunchDraw(cards[i], i * 0.5f, (i == cards.Count - 1) ? (Action)Hide : null);
        }
    }
}
