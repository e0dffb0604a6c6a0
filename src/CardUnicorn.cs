/*
 * Special card that fires once enough unicorns come together. It is playable when the owner's
 * unicorn cards in hand plus the unicorns that owner already played this turn reach value, which
 * is countBeforEffect plus unicornModificator. Each play is stored in a list shared by all unicorn
 * cards, and a play by another owner or on another turn starts the list over. When the list
 * reaches value it is cleared, and each living other player loses one life point; with the country
 * extension on, the current player also draws a country for each of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardUnicorn : ACardSpecial
{
	private class UnicornMemory
	{
		public Player owner;
		public int turnId = -1;

		public UnicornMemory(int a_turnId, Player a_owner)
		{
			this.turnId = a_turnId;
			this.owner = a_owner;
		}

		/// <summary>
		/// Fails when the other memory is unset (turn -1 or null owner) or when its turn or owner
		/// differ.
		/// </summary>
		public bool Equals(UnicornMemory a_other)
		{
			if(a_other.turnId == -1 || a_other.owner == null)
			{
				return false;
			}

			if(a_other.turnId != this.turnId || a_other.owner != this.owner)
			{
				return false;
			}

			return Equals(a_other.turnId, a_other.owner);
		}

		public bool Equals(int a_turnId, Player a_owner)
		{
			if(a_turnId == -1 || a_owner == null)
			{
				return false;
			}

			if (a_turnId != this.turnId || a_owner != this.owner)
			{
				return false;
			}

			return true;
		}
	}

	public int countBeforEffect = 3;

	/// <summary>
	/// Static, so all unicorn cards share it across plays.
	/// </summary>
	private static List<UnicornMemory> memories = new List<UnicornMemory>();

	public override bool canBePlayed
	{
		get
		{
			int count = 0;
			if( this.owner != null)
			{
				count = owner.GetCards<CardUnicorn>().Count;
				count += CardUnicorn.memories.FindAll(x => x.Equals(Game.context.turnId, this.owner)).Count;
			}
			return base.canBePlayed && count >= value;
		}
	}

	public override List<Player> targetsPotential(int a_targetId)
	{
		List<Player> res = new List<Player>();
		res.Add(Game.context.currentPlayer);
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
			int res = countBeforEffect;
			if(owner != null)
				res += owner.unicornModificator;
			return res;
		}
	}

	public override bool isUpgraded
	{
		get
		{
			return countBeforEffect != this.value;
		}
	}

	public override void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
	{
		base.Play(a_onFinishedCallback, a_targets);
		UnicornMemory memory = new UnicornMemory(Game.context.turnId, Game.context.currentPlayer);
		// E.g. with value 3, three plays by one player in one turn reach the count; a play on a
		// new turn first drops the older entries.
		if (memories.Count > 0 && memories[memories.Count - 1].Equals(memory) == false)
		{
			memories = new List<UnicornMemory>();
		}
		memories.Add(memory);
		if (memories.Count >= this.value)
		{
			memories = new List<UnicornMemory>();
			foreach (Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
			{
				if (player.isInLife)
				{
					player.RemoveLifePoint(1);
					Game.context.specialHistory.Add(new Context.SpecialHistory(player, ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_UNICORN"))));
					if (Game.Instance.extentionCountry.Value)
					{
						Game.context.currentPlayer.AddCountry(Game.Instance.deckCountries.DrawFirstCountry());
					}
				}
			}
		}
		a_onFinishedCallback();
	}
}
