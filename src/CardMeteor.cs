/*
 * Special card that removes every card from the hands of one or more other players. Its value is
 * targetCount plus the owner's meteor modifier. targetNeeded repeats the same widget that many
 * times, so the player picks value targets. Each target gets its own recap entry in the special
 * history.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardMeteor : ACardSpecial
{
    public TargetDraggableWidget targetWidget = null;
    public int targetCount = 1;

    public override bool canBePlayed
    {
        get
        {
            return base.canBePlayed;
        }
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        List<Player> res = new List<Player>();
        var players = Game.context.GetOtherPlayers(Game.context.currentPlayer);

        foreach (var tmpPlayer in players)
            res.Add(tmpPlayer);

        return res;
    }

    public override List<TargetDraggableWidget> targetNeeded
    {
        get
        {
            List<TargetDraggableWidget> res = new List<TargetDraggableWidget>();
            // A card without an owner asks for no targets. With targetCount 1 and modifier 1 it
            // asks for two widget slots.
            if (owner != null)
            {
                for (int i = 0; i < value; ++i)
                    res.Add(targetWidget);
            }
            return res;
        }
    }

    public override bool isUpgraded
    {
        get { return targetCount != value; }
    }

    public override int value
    {
        get {
            int val = targetCount;
            if (owner != null)
            {
                val += owner.meteorTargetModificator;
            }

            return val;
        }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        // Clears each target's hand, then logs the recap. The finish callback runs once, after
        // every target is handled.
        foreach (var target in a_targets)
        {
            foreach (var card in target.GetCards<ACard>())
            {
                target.RemoveCard(card);
            }
            Game.context.specialHistory.Add(new Context.SpecialHistory(target, ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_METEORITE"))));
        }
        a_onFinishedCallback();
    }
}
