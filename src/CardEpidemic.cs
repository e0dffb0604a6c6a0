/*
 * Special card that puts an epidemic on one other player. The target gets the current player as
 * source, a length of turnDuration turns starting at turn 1, and value drinks. It needs a single
 * target widget, and any other player is a valid target. A recap entry goes into the special
 * history before the finish callback runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardEpidemic : ACardSpecial
{
    public TargetDraggableWidget targetWidget = null;

    [SerializeField]
    private int turnDuration = 6;
    [SerializeField]
    private int drinkGiven = 1;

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
        get { return new List<TargetDraggableWidget>(new TargetDraggableWidget[] { targetWidget }); }
    }

    public override int value
    {
        get {
            // drinkGiven plus the owner's epidemic modifier, so 1 + 1 gives 2 drinks.
            int val = drinkGiven;
            if (owner != null)
            {
                val += owner.epidemyGiveModificator;
            }
            return val;
        }
    }

    public override bool isUpgraded
    {
        get { return drinkGiven != value; }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        // Only the first target is used, and its epidemic fields are overwritten with the new
        // values.
        a_targets[0].epidemy.source = Game.context.currentPlayer;
        a_targets[0].epidemy.totalTurn = turnDuration;
        a_targets[0].epidemy.currentTurn = 1;
        a_targets[0].epidemy.drinkGiven = value;

        Game.context.specialHistory.Add(new Context.SpecialHistory(a_targets[0], ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_HILL"))));
        a_onFinishedCallback();
    }
}
