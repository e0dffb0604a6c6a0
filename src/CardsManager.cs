/*
 * Owns the card views on the table and the per-frame update of card logic. CreateCard instantiates
 * the model prefab, fills it from an ACard and tracks it in _cards; AddCard and RemoveCard ignore
 * duplicates and missing entries. Registered ACards get UpdateCard every frame, and a touch that
 * hits no card clears the zoomer. It also holds the drag switches that CardUI reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsManager : MonoBehaviour
{
    internal List<CardUI> _cards = new List<CardUI>();
    public CardUI model;
    public Transform locator;
    /// <summary>
    /// forceDrag overrides canDragCards in CardUI.canBeDragged.
    /// </summary>
    public bool forceDrag = false;

    public bool canDragCards = true;
    
    public void AddCard(CardUI a_card)
    {
        if (!_cards.Contains(a_card))
        {
            _cards.Add(a_card);
        }
    }

    public void RemoveCard(CardUI a_card)
    {
        if (_cards.Contains(a_card))
        {
            _cards.Remove(a_card);
        }
    }

    /// <summary>
    /// The view is removed from the list before it is destroyed; a null card is only removed.
    /// </summary>
    public void DestroyCard(CardUI a_card)
    {
        RemoveCard(a_card);
        if (a_card != null)
        {
            DestroyImmediate(a_card.gameObject);
        }
    }

    public CardUI CreateCard(ACard a_card)
    {
        GameObject obj = Instantiate(model.gameObject);
        CardUI ui = obj.GetComponent<CardUI>();
        ui.Fill(a_card);
        AddCard(ui);
        return ui;
    }

    private List<ACard> _cardsRegistered = new List<ACard>();

    public void RegisterCard(ACard a_card)
    {
        if (!_cardsRegistered.Contains(a_card))
        {
            _cardsRegistered.Add(a_card);
        }
    }
    
    public void UnRegisterCard(ACard a_card)
    {
        _cardsRegistered.Remove(a_card);
    }

    void Update()
    {
        for (int i = 0; i < _cardsRegistered.Count; i++)
        {
            if (_cardsRegistered[i] != null)
            {
                _cardsRegistered[i].UpdateCard();
            }
        }

        if (Draggable.isTouchBegan)
        {
            Ray ray = Camera.main.ScreenPointToRay(Draggable.inputPosition);
            // Every collider within 100 units along the touch ray counts, and a hit on a card or
            // on any child of a card keeps the zoom.
            RaycastHit[] hits = Physics.RaycastAll(ray, 100f);

            bool stop = false;
            foreach (var hit in hits)
            {
                CardUI card = hit.collider.gameObject.GetComponent<CardUI>();
                if (card == null)
                {
                    card = hit.collider.gameObject.GetComponentInParent<CardUI>();
                }

                if (card != null)
                {
                    stop = true;
                }
            }

            if (!stop)
            {
                GameUI.Instance.zoomer.SetCards(new List<CardUI>(), false);
            }
        }
    }

    public void Reset()
    {
        // Destroys every tracked view, then empties the list and restores both drag flags to their
        // defaults.
        for (int i = _cards.Count - 1; i >= 0; --i)
        {
            DestroyImmediate(_cards[i].gameObject);
        }
        
        _cards.Clear();
        canDragCards = true;
        forceDrag = false;
    }
}
