/*
 * Board that lays CardUI cards out in a centered row of base cards, each of which can carry a
 * chain of linked cards. IsValid accepts a dragged card if it can combine with the card under the
 * finger or can stand as a base. DropAction then chains it, sends solo cards or the whole board
 * back to the hand, or appends it. Every change goes through AddCard or RemoveCard, which re-run
 * Display to retarget and tween each card to its slot, and fire onBoardChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;


/// <summary>
/// Base representation of gameobject which can receive <code>CardUI</code>.
/// </summary>
public class DropZoneUI : DropZone
{
	/// <summary>
	/// When false, any CardUI is accepted according to isDroppable alone and appended as a base,
	/// with no combo logic.
	/// </summary>
	public	bool							isSelective				= true;
	public	Vector3							underVector			= Vector3.zero;
	public  TextMeshPro						description;
	public	GameObject						board;
	/// <summary>
	/// Holds only base cards; chained cards are reached through linkedCardAfter.
	/// </summary>
	public	List<CardUI>			_cards			= new List<CardUI>();
	public	UnityEvent						onBoardChanged;

	/// <summary>
	/// The cards;
	/// </summary>
	internal List<CardUI> cards
	{
		get { return _cards; }
	}

	/// <summary>
	/// Add a card.
	/// </summary>
	/// <param name="a_card">Card.</param>
	public void AddCard(CardUI a_card, CardUI a_cardParent)
	{
		// With a parent, walks to the tail of that chain and attaches the card there instead of
		// adding it to the base list.
		if(a_cardParent != null)
		{
			CardUI _cardParent = a_cardParent;
			while(_cardParent.linkedCardAfter != null)
			{
				_cardParent = _cardParent.linkedCardAfter;
			}
			_cardParent.AttachChild(a_card);
		}
		else
		{
			this._cards.Add(a_card);
		}
		this.Display();
		if(onBoardChanged != null)
		{
			onBoardChanged.Invoke();
		}
	}

	/// <summary>
	/// Removes the card.
	/// </summary>
	/// <param name="a_card">Card.</param>
	public void RemoveCard(CardUI a_card)
	{
		// Only base cards are in the list; a chained card is left attached, but the layout still
		// refreshes.
		if(this._cards.Contains(a_card))
		{
			this._cards.Remove(a_card);
		}
		this.Display();
		if(onBoardChanged != null)
		{
			onBoardChanged.Invoke();
		}
	}

	public override void Reset()
	{
		base.Reset();
		board.SetActive(false);
		isSelective = true;
		// Destroyed cards compare equal to null and are pruned here.
		this._cards.RemoveAll(x => x == null);
	}

	public override bool IsValid(Draggable a_target)
	{
		if(!(a_target is CardUI)) return false;
		CardUI _target = a_target as CardUI;
		if(!isSelective)
		{
			return base.IsValid(a_target);
		}
		//We check if the last instance is a combo ?
		Ray ray = Camera.main.ScreenPointToRay(Draggable.inputPosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			CardUI hitCard = hit.collider.gameObject.GetComponentInParent<CardUI>();
			if(hitCard != null && hitCard != a_target)
			{
				//We test if it can be combined
				if(hitCard.LinkedChilds.Count > 0)
				{
					//We search the last linked card
					hitCard = hitCard.LinkedChilds.Find(x => x.linkedCardAfter == null);
				}
				if(hitCard.card.CanBeConbined(_target.card))
				{
					return base.IsValid(a_target);
				}
			}
		}

		// Otherwise the card must be able to start a chain of its own.
		if(!_target.card.canBeCardBase)
		{
			return false;
		}
		return base.IsValid(a_target);
	}

	public void Activate(string a_msg)
	{
		description.text = a_msg;
		board.SetActive(true);
	}

	public override void DropAction(Draggable a_target)
	{
		// The base class starts a tween toward the locator; Display, reached through AddCard,
		// stops it and retargets the card to its slot.
		base.DropAction(a_target);
		if(!(a_target is CardUI)) return;
		CardUI _target = a_target as CardUI;
		if(!isSelective)
		{
			this.AddCard(_target, null);
			return;
		}
		else
		{
			// A combo card joins the strongest non-upgraded CardAtkBasic; for values 3, 5
			// (upgraded) and 4 it picks 4, and ties keep the first found.
			if(_target.card is CardCombo)
			{
				Debug.Log("1");
				int tmpPotency				= 0;
				CardUI _linkedCardAtk		= null;
				foreach(CardUI _card in cards)
				{
					if(_card.card is CardAtkBasic)
					{
						CardAtkBasic atkCard = _card.card as CardAtkBasic;
						if (atkCard.isUpgraded) continue;
						if (atkCard.value <= tmpPotency) continue;
						tmpPotency				= atkCard.value;
						_linkedCardAtk		= _card;
					}
				}
				if(_linkedCardAtk != null)
				{
					this.AddCard(_target, _linkedCardAtk);
					return;
				}
			}
		}
		//We check if the last instance is a combo ?
		Ray ray = Camera.main.ScreenPointToRay(Draggable.inputPosition);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit))
		{
			CardUI hitCard = hit.collider.gameObject.GetComponentInParent<CardUI>();
			if(hitCard != null && hitCard != a_target)
			{
				//We test if it can be combined
				if(hitCard.LinkedChilds.Count > 0)
				{
					//We search the last linked card
					hitCard = hitCard.LinkedChilds.Find(x => x.linkedCardAfter == null);
				}
				if(hitCard.card.CanBeConbined(_target.card))
				{
					if(_target.card is ACardSpecial)
					{
						// The cost is the dragged card's power, plus the hit card's and the
						// dragged card's linked specials when the hit card is special too; for
						// example, 2 + 3 = 5. If the cost cannot be paid, the solo handling below
						// runs.
						int totalPower		= (_target.card as ACardSpecial).power;
						if(hitCard.card is ACardSpecial)
						{
							totalPower		+= (hitCard.card as ACardSpecial).power;
							foreach(CardUI _card in _target.LinkedChilds)
							{
								if(_card.card is ACardSpecial)
								{
									totalPower		+= (_card.card as ACardSpecial).power;
								}
							}
						}
						if(GameUI.Instance.selectCardSpecial.CanPlayCost(totalPower))
						{
							this.AddCard(_target, hitCard);
							return;
						}
					}
					else
					{
						this.AddCard(_target, hitCard);
						return;
					}
				}
			}
		}
		//Only solo card need be attach, so the modifier card can be used
		if(_target.card.isSolo)
		{
			// A solo card clears the board: each base and its chain go back to the hand, walking
			// backwards so removals do not shift unvisited indexes.
			for(int i = _cards.Count - 1 ; i >= 0 ; i--)
			{
				CardUI _card = _cards[i];
				List<CardUI> _linkedCardToReturn = _card.LinkedChilds;
				foreach(CardUI _tmpCard in _linkedCardToReturn)
				{
					RemoveCard(_tmpCard);
					_tmpCard.DetachChild();
					GameUI.Instance.hand.AddCard(_tmpCard);
				}
				RemoveCard(_card);
				_card.DetachChild();
				GameUI.Instance.hand.AddCard(_card);
			}
		}
		else
		{
			// A non-solo card only sends solo bases, with their chains, back to the hand.
			for(int i = _cards.Count - 1 ; i >= 0 ; i--)
			{
				CardUI _card = _cards[i];
				if(_card.card.isSolo)
				{
					foreach(CardUI _tmpCard in _card.LinkedChilds)
					{
						_tmpCard.DetachChild();
						GameUI.Instance.hand.AddCard(_tmpCard);
					}
					RemoveCard(_card);
					_card.DetachChild();
					GameUI.Instance.hand.AddCard(_card);
				}
			}
		}
		this.AddCard(_target, null);
	}

	/// <summary>
	/// Reset display of cards.
	/// </summary>
	public void Display()
	{
		// First pass measures the row: each base adds its width, and each chained card adds the
		// absolute x offset of its base.
		float _size = 0;
		foreach(CardUI _card in _cards)
		{
			int indexFirst = 0;
			CardUI _linkedCard = _card;
			while(_linkedCard != null)
			{
				if(indexFirst == 0)
				{
					_size += _linkedCard.cardWidth;
				}
				else
				{
					_size += Math.Abs(_card.underCardsDisplacement.x);
				}
				_linkedCard = _linkedCard.linkedCardAfter;
				indexFirst ++;
			}
		}
		int index = 0;
		float margeDisplacement = 0;
		foreach(CardUI _card in _cards)
		{
			int indexChild = 0;
			CardUI _childCard = _card;
			while(_childCard != null)
			{
				Vector3 _position = Vector3.zero;
				if(indexChild == 0)
				{
					_position = locator.position;
					// Centers the row on the locator; with two 2-wide bases, size is 4, so they
					// land at −1 and +1 from locator.x.
					_position.x = locator.position.x + margeDisplacement - (_size / 2 - _cards[index].cardWidth / 2);
					margeDisplacement += _childCard.cardWidth + Math.Abs(_cards[index].LinkedChilds.Count * _cards[index].underCardsDisplacement.x);
				}
				else
				{
					// Each chained card sits one more offset from the base card's target position.
					_position = _cards[index].objectivePosition + _cards[index].underCardsDisplacement * indexChild;
				}
				// Storing the slot as the default makes a failed drag return the card here.
				_childCard.defaultPosition			= _position;
				_childCard.objectivePosition		= _position;
				_childCard.objectivePositionApply	= Vector3.one;
				if(_childCard.currentMovement != null)
				{
					StopCoroutine(_childCard.currentMovement);
				}
				_childCard.currentMovement = StartCoroutine(_childCard.GoToWithSpeed(_childCard, 10, null));
				_childCard = _childCard.linkedCardAfter;
				indexChild ++;
			}
			index++;
		}
	}

	/// <summary>
	/// Shakes the camera.
	/// </summary>
	public void Shake()
	{
		CameraBehavior.Instance.Shake();
	}
}
