/*
 * Shows one player's cards as a row of CardUI objects centred on a locator. Fill stores the player
 * and the card types that may be dragged, shows the player's panel and calls RefreshCards.
 * RefreshCards brings the CardUI set in line with the player's cards through the cards manager.
 * Display then sorts the row, sets drag permission, computes resting positions and scales, and
 * starts a 0.3 second move for each card.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Hand : MonoBehaviour {
    public Transform locator;
    public HandPrimaryUI hand;

    private Player _previousPlayer;

    public List<CardUI> _cards = new List<CardUI>();
    List<ECardType> _types = new List<ECardType>();
    Player _player;

    public void Fill(Player a_player, List<ECardType> a_types) {
        _types = a_types;
        _player = a_player;
        if(_player == null) {
            Debug.LogError("Can't fill hand with player - Player : " + _player);
        }
        hand.gameObject.SetActive(true);
        hand.Fill(_player);
        RefreshCards();

        // Set after RefreshCards, so that call still compares against the earlier player and snaps
        // cards into place when the player has changed or Reset has cleared it.
        _previousPlayer = a_player;
    }

    public void RefreshCards() {
        if (_player == null) {
            return;
        }

        List<ACard> cards = _player.GetCards<ACard>();
        List<CardUI> newCards = new List<CardUI>();
        for (int i = 0; i < cards.Count; i++) {
            // A card already shown keeps its CardUI and leaves _cards, so _cards ends up holding
            // only objects for cards the player no longer has.
            CardUI cardUI = _cards.Find(x => x.card == cards[i]);
            if (cardUI == null) {
                CardUI newCard = GameUI.Instance.cardsManager.CreateCard(cards[i]);
                newCards.Add(newCard);
                newCard.gameObject.transform.SetParent(GameUI.Instance.cardsManager.locator, true);
            } else {
                _cards.Remove(cardUI);
                newCards.Add(cardUI);
            }
        }
        // Leftover objects are destroyed by the cards manager before newCards replaces the list.
        for (int i = _cards.Count - 1; i >= 0; i--) {
            GameUI.Instance.cardsManager.DestroyCard(_cards[i]);
        }
        // /!\
        // Remove useless cards
        // /!\

        _cards = newCards;
        
        if (_previousPlayer != _player) {
            Display(true);
        } else {
            Display();
        }
    }

    public void AddCard(CardUI a_card) {
        if(!_cards.Contains(a_card)) {
            _cards.Add(a_card);
            Display();
        }
    }

    public void RemoveCard(CardUI a_card) {
        if (_cards.Contains(a_card)) {
            _cards.Remove(a_card);
            Display();
        }
    }

    public void Reset() {
        this.hand.gameObject.SetActive(false);
        // Drops entries whose objects were destroyed, which Unity compares equal to null.
        _cards.RemoveAll(x => x == null);

        _previousPlayer = null;
    }

    public void Display(bool a_firstPlacement = false) {
        _cards.RemoveAll(x => x == null);
        _cards = _cards.OrderBy(x => x.card).ToList();

        // A card can be dragged when no types are given or its type is among them.
        float totalWidth = 0;
        foreach (CardUI card in _cards) {
            card.isDraggable = _types.Count == 0 || _types.Contains(card.card.type);

            float width = card.cardWidth;
            totalWidth += width; 
        }

        float accumulatedWidth = 0;
        for (int i = 0; i < _cards.Count; i++) {
            CardUI actor = _cards[i];
            Vector3 pos = locator.position;
            float width = actor.cardWidth;
            // Centres the row on the locator. Example: three cards 2 wide give a total of 6, so x
            // offsets are -2, 0 and 2.
            pos.x += accumulatedWidth - (totalWidth / 2 - width / 2);
            actor.defaultPosition = pos;
            actor.defaultRotation = Vector3.zero;
            actor.defaultScale = Vector3.one;
            // Cards whose canBeDragged is false rest at a size reduced by cardReductor.
            if (!actor.canBeDragged)
                actor.defaultScale *= actor.cardReductor;

            if (a_firstPlacement) {
                actor.transform.position = actor.defaultPosition;
                actor.transform.localScale = actor.defaultScale;
                actor.transform.rotation = Quaternion.Euler(actor.defaultRotation);
            }

            actor.objectiveRotation = actor.defaultRotation;
            actor.objectivePosition = actor.defaultPosition;
            actor.objectivePositionApply = new Vector3(1, 1, 1);
            actor.objectiveScale = actor.defaultScale;

            // Stopping the previous move keeps only one coroutine driving each card at a time.
            if (actor.currentMovement != null) {
                StopCoroutine(actor.currentMovement);
            }
            actor.currentMovement = StartCoroutine(actor.GoToWithTime(actor, 0.3f));

            accumulatedWidth += width;
        }
    }
}
