/*
 * Steal card that combines with CardSpy; its value is valueToSteal plus the owner's
 * stealCardsModificator.
 */
using UnityEngine;
using System;

public class CardSteal : CardStealSpy
{
	public int valueToSteal = 1;

	public override ECardStealSpy behavior { get { return ECardStealSpy.Steal; } }

	public override Type[] typeCombined
	{
		get
		{
			return new Type[] 
			{
				typeof(CardSpy)
			};
		}
	}

	public override bool isUpgraded
	{
		get
		{
			// Upgraded whenever the modifier is non-zero, e.g. 1 plus 1 gives 2.
			return valueToSteal != this.value;
		}
	}

	public override int value
	{
		get
		{
			int res = valueToSteal;

			if(owner != null)
				res += owner.stealCardsModificator;
			return res;
		}
	}
}
