/*
 * Base for special cards played on players. Each one gives a power cost from 1 to 3, which is
 * checked against the special-card selector. It also lists the target widgets it needs and the
 * players valid for a given target id. Its Play override only plays the optional sound, so unlike
 * ACard it does not call the finish callback; subclasses must call it themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ACardSpecial : ACard
{
    public AudioPlayer player;

    public override ECardType type
    {
        get { return ECardType.SPECIAL; }
    }

    public override bool isSolo
    {
        get { return true; }
    }

    public string cardName = string.Empty;
    protected override string _name
    {
        get { return cardName; }
    }

    public string cardDesc = string.Empty;
    protected override string _description
    {
        get { return cardDesc; }
    }

    [Range(1, 3)]
    public int power = 1;

    /// <summary>
    /// Playable only when the selector accepts this power cost; subclasses add their own conditions
    /// on top.
    /// </summary>
    public virtual bool canBePlayed
    {
        get { return GameUI.Instance.selectCardSpecial.CanPlayCost(power); }
    }

    public abstract List<TargetDraggableWidget> targetNeeded
    {
        get;
    }

    public abstract List<Player> targetsPotential(int a_targetId);

    protected override int order
    {
        get { return (int)EOrder.SPECIAl; }
    }

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        if (player != null)
            player.Play(false);
    }

    
}
