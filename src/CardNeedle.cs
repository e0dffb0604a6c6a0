/*
 * Special card that moves an active epidemic from one player to another. Slot 0 accepts any living
 * player with an effective epidemic, and slot 1 accepts any player other than the current one. The
 * card is playable only when slot 0 has at least one candidate. Play hands the first target's
 * epidemic to the second, makes the current player its source, resets the first target and adds
 * the owner's needle modifier to the drinks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardNeedle : ACardSpecial
{
    public TargetDraggableWidget targetWidget1 = null;
    public TargetDraggableWidget targetWidget2 = null;

    public string boostedDescription = string.Empty;

    public override bool canBePlayed
    {
        get { return base.canBePlayed && targetsPotential(0).Count > 0; }
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        List<Player> res = new List<Player>();

        if (a_targetId == 0)
        {
            var players = Game.context.GetAllPlayersInLife();
            foreach (var tmpPlayer in  players)
            {
                if (tmpPlayer.epidemy.isEffective)
                    res.Add(tmpPlayer);
            }
        }
        else if (a_targetId == 1)
        {
            var players = Game.context.GetOtherPlayers(Game.context.currentPlayer);

            foreach (var tmpPlayer in players)
                res.Add(tmpPlayer);
        }

        return res;
    }

    public override List<TargetDraggableWidget> targetNeeded
    {
        get { return new List<TargetDraggableWidget>(new TargetDraggableWidget[] { targetWidget1, targetWidget2 }); }
    }

    public override bool isUpgraded
    {
        get { return owner != null && owner.epidemyNeedleModificator != 0; }
    }

    protected override string _description
    {
        get
        {
            // Upgraded cards show the boosted key localized, with placeholders filled and wrapped
            // in green. Otherwise the inspector description key is used.
            if (isUpgraded)
                return "<#00C121FF>" + Compute(LocalizationManager.Localize(boostedDescription)) + "</color>";
            else
                return base._description;
        }
    }

    public override int value
    {
        get
        {
            // Without an owner the bonus is 0. A modifier of 1 adds one drink to the moved
            // epidemic.
            int val = 0;
            if (owner != null)
            {
                val += owner.epidemyNeedleModificator;
            }

            return val;
        }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        // Order matters: the epidemic is handed over before the first target receives a fresh
        // empty one, so the second target keeps the original state.
        a_targets[1].epidemy = a_targets[0].epidemy;
        a_targets[1].epidemy.source = Game.context.currentPlayer;

        a_targets[0].epidemy = new Player.Epidemy(null, 0);
        a_targets[1].epidemy.drinkGiven += value;
        a_onFinishedCallback();
    }
}
