/*
 * Special card that puts other players to sleep by setting their sleep source to the current
 * player, then finishes at once with no animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSleep : ACardSpecial
{
	public TargetDraggableWidget targetWidget;

	public override bool canBePlayed
	{
		get
		{
			// Needs at least one other player whose sleep is not already effective; the target id
			// is ignored.
			return base.canBePlayed && targetsPotential(0).Count > 0;
		}
	}

	public override List<Player> targetsPotential(int a_targetId)
	{
		List<Player> res = new List<Player>();

		foreach (Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
		{
			if(player.sleep.isEffective == false)
				res.Add(player);
		}

		return res;
	}

	public override List<TargetDraggableWidget> targetNeeded
	{
		get
		{
			return new List<TargetDraggableWidget>()
			{
				this.targetWidget
			};
		}
	}

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        foreach (Player player in a_targets)
        {
            // Each chosen target records which player made it sleep.
            player.sleep.source = Game.context.currentPlayer;
        }

        a_onFinishedCallback();
    }
}
