/*
 * Special card that returns cards from the cemetery to the current player's hand. It needs no
 * target widgets and targets only the current player. It is playable when the cost fits and the
 * cemetery holds at least one card. Play takes the last cemetery cards one by one and animates
 * each one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardDig : ACardSpecial
{
    public int cardToDig = 1;

    public override bool canBePlayed
    {
        get { return base.canBePlayed && Game.context.cemetery.CountCards > 0; }
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        List<Player> res = new List<Player>();
        if (canBePlayed)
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
            int val = cardToDig;
            if (owner != null)
            {
                val += owner.digCardModificator;
            }
            return val;
        }
    }

    public override bool isUpgraded
    {
        get { return cardToDig != value; }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        // Capped by the cemetery size, so value 3 with 2 cards in the cemetery digs 2.
        var totalCount = Mathf.Min(value, Game.context.cemetery.CountCards);
        for (int i = 1; i <= totalCount; i++)
        {
            var card = Game.context.cemetery.DrawLastCard();
            Game.context.currentPlayer.AddCard(card);
            // Each animation starts half a second after the previous one. The finish callback is
            // attached only to the last draw, so it fires after all the cards arrive.
            GameUI.Instance.cemetery.LaunchDraw(card, (i - 1) * 0.5f, i == totalCount ? a_onFinishedCallback : null);
        }
    }
}
