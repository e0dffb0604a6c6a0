/*
 * Special card aimed at two living players. Normally it swaps their whole hands. When upgraded by
 * a positive tornadoModificator on the owner and the owner is one of the targets, the owner
 * instead takes the other target's entire hand and gives nothing back. Upgraded cards show the
 * boosted description inside a color tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardTornado : ACardSpecial
{
	public TargetDraggableWidget targetWidget1;
	public TargetDraggableWidget targetWidget2;
	public string boostedDescription = string.Empty;

	public override bool canBePlayed
	{
		get
		{
			return base.canBePlayed;
		}
	}

	public override List<TargetDraggableWidget> targetNeeded
	{
		get
		{
			return new List<TargetDraggableWidget>()
			{
				this.targetWidget1,
				this.targetWidget2
			};
		}
	}

	public override bool isUpgraded
	{
		get
		{
			return owner != null && owner.tornadoModificator > 0;
		}
	}

	protected override string _description
	{
		get
		{
			if(this.isUpgraded)
			{
				return "<#00C121FF>" + base.Compute(LocalizationManager.Localize(boostedDescription)) + "</color>";
			}
			else
			{
				return base._description;
			}
		}
	}

    public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);
		if(this.isUpgraded)
		{
			if(a_targets[0] == owner || a_targets[1] == owner)
			{
				// If the owner fills both slots, source and target are the same player and the
				// cards return to that player.
				Player source = a_targets[0] == owner ? a_targets[0] : a_targets[1];
				Player target = a_targets[0] == owner ? a_targets[1] : a_targets[0];
				List<ACard> cards = target.GetCards<ACard>();
				for (int i = 0; i < cards.Count; i++) 
				{
					target.RemoveCard(cards[i]);
				}
				for (int i = 0; i < cards.Count; i++) 
				{
					source.AddCard(cards[i]);
				}
				a_onFinishedCallback();
				return;
			}
		}
        // Both hands are read before any removal, so each side receives the other's original
        // cards; e.g. hands of 2 and 3 cards become 3 and 2.
        List<ACard> player1Cards = a_targets[0].GetCards<ACard>();
        List<ACard> player2Cards = a_targets[1].GetCards<ACard>();

        for (int index = 0; index < player1Cards.Count; ++index)
        {
            a_targets[0].RemoveCard(player1Cards[index]);
        }
        for (int index = 0; index < player2Cards.Count; ++index)
        {
            a_targets[1].RemoveCard(player2Cards[index]);
        }
        for (int index = 0; index < player2Cards.Count; ++index)
        {
            a_targets[0].AddCard(player2Cards[index]);
        }
        for (int index = 0; index < player1Cards.Count; ++index)
        {
            a_targets[1].AddCard(player1Cards[index]);
        }
        a_onFinishedCallback();
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        // Any living player, the current one included, may be chosen for either slot.
        return Game.context.GetAllPlayersInLife();
    }
}
