/*
 * Spy card that combines with CardSteal and whose value is valueToSpy; while its owner's
 * stealWithViewModificator is positive it counts as upgraded and shows its boosted description
 * inside a color tag.
 */
using UnityEngine;
using System;

public class CardSpy : CardStealSpy
{
	public string boostedDescription = string.Empty;
	public int valueToSpy = 1;

	public override CardStealSpy.ECardStealSpy behavior { get { return ECardStealSpy.Spy; } }

	public override Type[] typeCombined
	{
		get
		{
			return new Type[] 
			{
				typeof(CardSteal) 
			};
		}
	}

	protected override string _description
	{
		get
		{
			if(this.isUpgraded)
			{
				return "<#00C121FF>" + base.Compute(LocalizationManager.Localize(boostedDescription))+ "</color>";
			}
			else
			{
				return base._description;
			}
		}
	}

	public override bool isUpgraded
	{
		get
		{
			return owner != null && owner.stealWithViewModificator > 0;
		}
	}

	public override int value
	{
		get
		{
			return valueToSpy;
		}
	}
}
