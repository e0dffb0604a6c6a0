/*
 * Heals the current player by value, only while their life is below baseLifePoint; it needs no
 * drag target and always targets the current player.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardTransplantation : ACardSpecial
{
	public int healValue = 1;

	public override bool canBePlayed
	{
		get
		{
			return base.canBePlayed && Game.context.currentPlayer.lifePoint < Game.context.currentPlayer.baseLifePoint;
		}
	}

	public override List<Player> targetsPotential(int a_targetId)
	{
		List<Player> res = new List<Player>();

		// Empty once life is full, since it reuses canBePlayed.
		if(this.canBePlayed)
		{
			res.Add(Game.context.currentPlayer);
		}
		return res;
	}

	public override List<TargetDraggableWidget> targetNeeded
	{
		get
		{
			return new List<TargetDraggableWidget>();
		}
	}

	public override int value
	{
		get
		{
			// healValue plus the owner's gainLifePointModificator; e.g. 1 plus 1 heals 2 and
			// counts as upgraded.
			int res = healValue;
			if(owner != null)
				res += owner.gainLifePointModificator;
			return res;
		}
	}

	public override bool isUpgraded
	{
		get
		{
			return healValue != this.value;
		}
	}

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);
        Game.context.currentPlayer.AddLifePoint(this.value);

        a_onFinishedCallback();
    }
}
