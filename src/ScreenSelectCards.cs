/*
 * Lets a player pick cards of given types: Show enables dragging and the drop zone, fills the hand
 * with only those types and shows the other players; OnFinished copies every dropped card into the
 * CardsSelected callback and hides.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CardsSelected : FinishedCallback
{
    public List<ACard> cards = new List<ACard>();

    /// <summary>
    /// Returns, in their order, the cards that are of type T; any other card is left out with a
    /// warning, so a mixed list yields a shorter result.
    /// </summary>
    public List<T> GetCards<T>() where T : ACard
    {
        var filteredCards = new List<T>();

        if (cards.Count <= 0) return filteredCards;

        foreach (ACard _card in cards)
        {
            if (_card is T)
            {
                filteredCards.Add((T)_card);
            }
            else
            {
                Debug.LogWarning("Can't convert card (" + _card + ") to " + typeof(T));
            }
        }

        return filteredCards;
    }
}

public class ScreenSelectCards : AScreenSimple< CardsSelected >
{
    
	virtual public void Show (onFinished a_onFinishedDelegate, Player a_player, ECardType[] a_type)
	{
		base.Show(a_onFinishedDelegate);

        GameUI.Instance.cardsManager.canDragCards = true;
        GameUI.Instance.dropZone.isDroppable = true;
        GameUI.Instance.hand.Fill(a_player, new List<ECardType>(a_type));

        GameUI.Instance.hands.DisplayPlayers(Game.context.GetOtherPlayers(a_player));
        GameUI.Instance.hand.RefreshCards();
    }

	virtual public void OnFinished ()
	{
        foreach (CardUI _card in GameUI.Instance.dropZone._cards)
        {
            _callback.cards.Add(_card.card);
        }
        Hide();
    }
}
