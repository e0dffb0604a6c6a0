/*
 * Special card that draws cards from the front of the deck into the current player's hand. Its
 * value is cardToDraw plus the owner's modifier, capped by the deck size. It is playable only when
 * that value is positive and the deck reports enough cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardDraw : ACardSpecial
{
    public int cardToDraw = 2;

    public override bool canBePlayed
    {
        get { return base.canBePlayed && value > 0 && Game.context.deck.IsThereCardsEnougth(value); }
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        List<Player> res = new List<Player>();
        if (value > 0 && Game.context.deck.IsThereCardsEnougth(value))
            res.Add(Game.context.currentPlayer);
        return res;
    }

    public override List<TargetDraggableWidget> targetNeeded
    {
        get { return new List<TargetDraggableWidget>(); }
    }

    public override int value
    {
        get
        {
            int val = cardToDraw;
            if (owner != null)
            {
                val += owner.drawCardSpecialModificator;
            }

            // The cap gives value 0 on an empty deck, which blocks play through canBePlayed. For
            // example, 2 plus modifier 1 with 2 cards left gives 2.
            return Mathf.Min(val, Game.context.deck.CountCards);
        }
    }

    public override bool isUpgraded
    {
        get { return owner != null && owner.drawCardSpecialModificator != 0; }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        var totalCount = value >= Game.context.deck.CountCards ? Game.context.deck.CountCards : value;
        for (int i = 0; i < totalCount; i++)
        {
            var card = Game.context.deck.DrawFirstCard();
            Game.context.currentPlayer.AddCard(card);
            // Animations are spaced half a second apart; the callback is attached to the last draw.
            GameUI.Instance.drawingBoard.LaunchDraw(card, i * 0.5f, (i == totalCount - 1) ? a_onFinishedCallback : null);
        }
    }
}
