/*
 * Shared logic for the steal and spy cards, which target another player holding cards. Play picks
 * a path: a combined play, or a spy whose owner has a positive stealWithViewModificator, steals
 * with cards shown; a plain steal steals with cards hidden; any other spy only shows the target's
 * hand. Both paths make a CardUI for each card of the first target and give them to the viewer
 * selector. A spy ends when the selector finishes; a steal waits for the selector's animation,
 * moves the chosen cards to the current player, and animates them into the hand through
 * UpdateCard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class CardStealSpy : ACardSpecial
{
	public enum ECardStealSpy
	{
		Steal,
		Spy
	}

	public TargetDraggableWidget targetWidget;

	/// <summary>
	/// Forces the visible steal in Play; every play path resets it to false, so it lasts one play.
	/// </summary>
	internal bool isCombined = false;

	/// <summary>
	/// Finish callback kept until the spy selection ends or the stolen cards settle.
	/// </summary>
	private Action _onFinish = null;
	private List<CardUI> _cardsInAnimation = new List<CardUI>();
	private int _state = 0;
	/// <summary>
	/// First target, kept so OnAnimationLaunched knows whose cards to take.
	/// </summary>
	private Player _player = null;

	public abstract ECardStealSpy behavior { get; }

	public override bool canBePlayed
	{
		get
		{
			// Needs another player with at least one card; the target id is ignored.
			return base.canBePlayed && targetsPotential(0).Count > 0;
		}
	}

	public override List<Player> targetsPotential(int a_targetId)
	{
		List<Player> res = new List<Player>();

		foreach (Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
		{
			if (player.GetCards<ACard>().Count > 0)
			{
				res.Add(player);
			}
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

    public override void Play(Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        // E.g. a spy whose owner has stealWithViewModificator 1 steals with cards shown, while a
        // steal without isCombined takes the hidden branch.
        if (this.isCombined == true || (behavior == ECardStealSpy.Spy && owner != null && owner.stealWithViewModificator > 0))
        {
            this.PlaySteal(a_onFinishedCallback, a_targets,true);
        }
        else if (behavior == ECardStealSpy.Steal)
        {
            this.PlaySteal(a_onFinishedCallback, a_targets);
        }
        else
        {
            // Only a plain spy logs here; steals log one entry per card taken.
            Game.context.specialHistory.Add(new Context.SpecialHistory(a_targets[0], ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_SPY"))));
            this.PlaySpy(a_onFinishedCallback, a_targets);
        }

        this.isCombined = false;
    }

    public void PlaySpy(Action a_onFinishedCallback, List<Player> a_targets)
    {
        _onFinish = a_onFinishedCallback;
        List<CardUI> selectableCards = new List<CardUI>();
        this._player = a_targets[0];
        Transform handLocator = null;
        for (int index = 0; index < GameUI.Instance.hands.hands.Count; ++index)
        {
            if (GameUI.Instance.hands.hands[index].player == this._player)
            {
                handLocator = GameUI.Instance.hands.locators[index];
            }
        }

        foreach (ACard card in this._player.GetCards<ACard>())
        {
            CardUI cardUI = GameUI.Instance.cardsManager.CreateCard(card);
            selectableCards.Add(cardUI);
            cardUI.isDraggable = false;
            cardUI.defaultPosition = handLocator.position;
            cardUI.defaultScale = Vector3.zero;
        }

        GameUI.Instance.zoomer.canZoom = false;
        GameUI.Instance.viewerSelector.SetCards(selectableCards, true, false);
        // Clearing first leaves OnCardsSelected as this card's only finish listener on the shared
        // selector.
        GameUI.Instance.viewerSelector.onFinish.RemoveAllListeners();
        GameUI.Instance.viewerSelector.onFinish.AddListener(OnCardsSelected);
        this.isCombined = false;
    }

    private void OnCardsSelected()
    {
        // Unsubscribes so a later selector finish does not call this card's callback again.
        GameUI.Instance.viewerSelector.onFinish.RemoveListener(OnCardsSelected);
        this._onFinish();
    }

	public void PlaySteal(Action a_onFinishedCallback, List<Player> a_targets, bool a_isVisible = false)
    {
		_onFinish = a_onFinishedCallback;
	    List<CardUI> selectableCards = new List<CardUI>();
	    this._player = a_targets[0];

	    Transform handLocator = null;
	    for (int index = 0; index < GameUI.Instance.hands.hands.Count; ++index)
	    {
		    if (GameUI.Instance.hands.hands[index].player == this._player)
		    {
			    handLocator = GameUI.Instance.hands.locators[index];
		    }
	    }
	    foreach (ACard card in this._player.GetCards<ACard>())
		{
			CardUI cardUI = GameUI.Instance.cardsManager.CreateCard(card);
		    selectableCards.Add(cardUI);
		    cardUI.isDraggable = false;
		    cardUI.defaultPosition = handLocator.position;
		    cardUI.defaultScale = Vector3.zero;
        }
	
	    GameUI.Instance.zoomer.canZoom = false;
	    // Passes this.value, e.g. 2 for a steal whose owner has stealCardsModificator 1, or
	    // valueToSpy for a spy that steals.
	    GameUI.Instance.viewerSelector.SetCards(selectableCards, a_isVisible, true, this.value);
		// The finish event is cleared; a steal continues from onAnimationLaunched instead and
		// finishes in UpdateCard.
		GameUI.Instance.viewerSelector.onFinish.RemoveAllListeners();
		GameUI.Instance.viewerSelector.onAnimationLaunched.AddListener(this.OnAnimationLaunched);
	    this.isCombined = false;
    }

    private void OnAnimationLaunched()
    {
	    this._cardsInAnimation = new List<CardUI>();
	    // Unsubscribed first so a later selector animation does not repeat the transfer.
	    GameUI.Instance.viewerSelector.onAnimationLaunched.RemoveListener(this.OnAnimationLaunched);
	    GameUI.Instance.zoomer.SetCards(GameUI.Instance.viewerSelector._cardsSelected, false);

	    foreach (CardUI card in GameUI.Instance.viewerSelector._cardsSelected)
	    {
		    // Each selected card moves to the current player in the model and leaves the
		    // selector's card list before animating.
		    this._player.RemoveCard(card.card);
		    Game.context.currentPlayer.AddCard(card.card);
		    GameUI.Instance.viewerSelector._cards.Remove(card);
		    this._cardsInAnimation.Add(card);
		    card.SetSelected(false);

			Game.context.specialHistory.Add(new Context.SpecialHistorySteal(this._player, ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_STEAL")) + " " + card.card.name, card.card.image));
	    }

	    GameUI.Instance.zoomer.SetCards(null, false);

	    foreach (CardUI card in this._cardsInAnimation)
	    {
			// Passing true keeps each card's world position while moving it under the cards
			// manager.
			card.transform.SetParent(GameUI.Instance.cardsManager.locator, true);
		    GameUI.Instance.zoomer.AddCard(card, true);

	    }

	    // State 1 is set before registering, so the first update starts by waiting on movement.
	    this._state = 1;
	    GameUI.Instance.cardsManager.RegisterCard(this);
    }

    /// <summary>
    /// State 1 waits for every card to stop, then goes to 3 and schedules each to join the hand
    /// after one second. State 4 waits again, enables dragging, then moves to 5 and calls the finish callback
    /// once.
    /// </summary>
    public override void UpdateCard()
    {
	    if (_state == 1)
	    {
		    bool isReady = true;
		    foreach (CardUI card in this._cardsInAnimation)
		    {
			    if (card.currentMovement != null)
			    {
				    isReady = false;
			    }
		    }

		    if (isReady)
		    {
				this._state = 3;
				foreach (CardUI card in this._cardsInAnimation)
				{
					// Each delayed action adds its card to the hand; only the first to run moves
					// from 3 to 4, and state 3 itself does nothing.
					new WaitAndLaunch(GameUI.Instance.cardsManager, delegate
					{
						if (_state == 3)
						{
							this._state = 4;
						}
						GameUI.Instance.hand.AddCard(card);
					}, 1.0f, true);
				}
		    }
	    }
	    else if (_state == 4)
	    {
		    bool isReady = true;
		    foreach (CardUI card in _cardsInAnimation)
		    {
			    if (card.currentMovement != null)
			    {
				    isReady = false;
			    } 
			    else
			    {
				    card.isDraggable = true;
			    }
		    }

		    if (isReady == true)
		    {
			    // State 5 matches no branch, so unregistering and the callback happen only once.
			    this._state = 5;
			    GameUI.Instance.cardsManager.UnRegisterCard(this);

			    if (_onFinish != null)
			    {
				    _onFinish();
			    }
		    }
	    }
    }
}
