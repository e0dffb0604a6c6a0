/*
 * Special card that takes one random card from each other player holding any and gives it to the
 * current player. Play moves the cards in the model at once, makes a CardUI for each at the
 * victim's hand locator and logs a steal entry per victim. OnAnimationLaunched passes the cards to
 * the zoomer and registers this card with the cards manager. UpdateCard then waits for the cards
 * to stop, adds them to the hand after a delay, and calls the finish callback once all have
 * settled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardPostalCard : ACardSpecial
{
    /// <summary>
    /// Callback passed to Play, called once from UpdateCard when the last card has settled.
    /// </summary>
    private Action _onFinish = null;
    private List<CardUI> _cardsInAnimation = new List<CardUI>();
    /// <summary>
    /// Stays 0 before play, then 1, 3, 4 and 5 as the animation advances; UpdateCard does nothing
    /// in states 0, 3 and 5.
    /// </summary>
    private int _state = 0;

	public override bool canBePlayed
    {
        get
        {
            bool containsCard = false;
            // Stops at the first other player holding a card; with none, the card can't be played
            // whatever the base check says.
            foreach(Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
            {
                List<ACard> tmpCards = player.GetCards<ACard>();
                if(tmpCards.Count > 0)
                {
                    containsCard = true;
                    break;
                }
            }
            return containsCard && base.canBePlayed;
        }
    }

    public override List<Player> targetsPotential(int a_targetId)
    {
        List<Player> res = new List<Player>();
        // Every other player is listed even with an empty hand; Play skips those.
        foreach (Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
        {
            res.Add(player);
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

    public override void Play(Action a_onFinishedCallback, List<Player> a_targets)
    {
        base.Play(a_onFinishedCallback, a_targets);

        _onFinish = a_onFinishedCallback;

        this._state = 0;
        _cardsInAnimation = new List<CardUI>();
        foreach (Player player in Game.context.GetOtherPlayers(Game.context.currentPlayer))
        {
            List<ACard> playerCards = player.GetCards<ACard>();
            if (playerCards.Count > 0)
            {
                // Integer Random.Range excludes its upper bound, so with 3 cards the index is 0, 1
                // or 2.
                ACard card = playerCards[UnityEngine.Random.Range(0, playerCards.Count)];
                // The card changes owner in the model before any animation starts.
                player.RemoveCard(card);
                Game.context.currentPlayer.AddCard(card);

                Transform handLocator = null;
                // Looks up the victim's hand locator so the new card appears over that hand.
                for (int index = 0; index < GameUI.Instance.hands.hands.Count; ++index)
                {
                    if (GameUI.Instance.hands.hands[index].player == player)
                    {
                        handLocator = GameUI.Instance.hands.locators[index];
                    }
                }
                CardUI cardUI = GameUI.Instance.cardsManager.CreateCard(card);
                this._cardsInAnimation.Add(cardUI);
                cardUI.isDraggable = false;
                cardUI.transform.position = handLocator.position;
                cardUI.defaultPosition = handLocator.position;
                cardUI.defaultScale = Vector3.zero;
                Game.context.specialHistory.Add(new Context.SpecialHistory(player, ValueReplacer.Compute(LocalizationManager.Localize("CARD_RECAP_STEAL")) + " " + cardUI.card.name));
            }
        }

        OnAnimationLaunched();
    }

    private void OnAnimationLaunched()
    {
        GameUI.Instance.zoomer.SetCards(null, false);

        foreach (CardUI card in _cardsInAnimation)
        {
            // Passing true keeps the card's world position while reparenting it under the cards
            // manager.
            card.transform.SetParent(GameUI.Instance.cardsManager.locator, true);
            GameUI.Instance.zoomer.AddCard(card, true);
        }

        // State is set before registering, so the first update already sees state 1.
        _state = 1;
        GameUI.Instance.cardsManager.RegisterCard(this);
    }

    /// <summary>
    /// State 1 waits until no card is moving, then goes to 3 and schedules each card to join the
    /// hand after one second. State 4 waits for those moves, lets stopped cards be dragged, then moves
    /// to state 5, unregisters and calls the finish callback once.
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
                    // Every delayed action adds its card to the hand, but only the first to run
                    // moves the state from 3 to 4.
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
                    // Cards that have stopped become draggable at once, even while others are
                    // still moving.
                    card.isDraggable = true;
                }
            }

            if (isReady == true)
            {
                this._state = 5;
                // State 5 matches no branch, so unregistering and the callback happen a single
                // time.
                GameUI.Instance.cardsManager.UnRegisterCard(this);

                if (_onFinish != null)
                {
                    _onFinish();
                }
            }
        }
        
    }
}
