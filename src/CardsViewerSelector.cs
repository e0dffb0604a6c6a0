/*
 * Lays out a set of cards in a row for viewing and optional picking. SetCards resets the selection
 * and calls Show, which positions each card, starts staggered moves and hooks its click to
 * OnSelected, while the button text tracks progress. Once the selection rules allow, OnFinished
 * calls Hide, which sends the cards back to their defaults. As each card arrives it is added to
 * cardsSelected if it was picked and then destroyed, and onFinish fires after the last one.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CardsViewerSelector : MonoBehaviour
{
    public TextMeshPro buttonText;
    public Transform locator;
    public Animator controller;
    public UnityEvent onFinish;
    public UnityEvent onAnimationLaunched;
    public bool isVisible;
    public bool isSelectable;
    public int selectableMax = 1;
    public List<CardUI> _cards = new List<CardUI>();
    
    /// <summary>
    /// Result list filled during Hide with the picked cards, in the order their return animations
    /// finish.
    /// </summary>
    public List<CardUI> cardsSelected = new List<CardUI>();

    /// <summary>
    /// Current picks while the viewer is open, oldest first.
    /// </summary>
    public List<CardUI> _cardsSelected = new List<CardUI>();

    /// <summary>
    /// The default selectableMax of 0 means nothing can be picked, even when the viewer is
    /// selectable.
    /// </summary>
    public void SetCards(List<CardUI> a_cards, bool a_isVisible, bool a_isSelectable, int a_selectableMax = 0)
    {
        _cards = a_cards;
        _cardsSelected = new List<CardUI>();
        cardsSelected = new List<CardUI>();
        isVisible = a_isVisible;
        isSelectable = a_isSelectable;
        selectableMax = a_selectableMax;
        Show();
    }

    public void Show()
    {
        float size = 0f;
        foreach (var v in _cards)
        {
            size += v.cardWidth;
        }

        // The row starts half the total width to the left of the locator.
        float compt = locator.position.x - (size / 2f);
        for (int i = 0; i < _cards.Count; i++)
        {
            CardUI card = _cards[i];
            
            Vector3 newposition = locator.position;
            newposition.x = compt + (card.cardWidth / 2f);

            // Cards start rotated 180 degrees around z; a visible viewer turns them to zero
            // rotation, and a hidden one keeps them at 180.
            card.defaultRotation = new Vector3(0, 0, 180f);
            card.transform.rotation = Quaternion.Euler(card.defaultRotation);
            
            if (!isVisible)
            {
                card.objectiveRotation = card.defaultRotation;
            }
            else
            {
                card.objectiveRotation = Vector3.zero;
            }

            card.objectivePosition = newposition;
            card.objectiveScale = Vector3.one;
            card.objectivePositionApply = new Vector3(1f, 1f, 1f);
            
            if (card.currentMovement != null)
            {
                StopCoroutine(card.currentMovement);   
            }
            
            // Each card's move starts 0.5 s after the previous one: card 0 at once, card 2 after 1
            // s.
            new WaitAndLaunch(this, () =>
            {
                card.currentMovement = StartCoroutine(card.GoToWithTime(card, 0.3f));   
            }, 0.5f * i);

            compt -= card.cardWidth;

            // A listener is added on every Show, and Hide removes all of them.
            card.onClick.AddListener(() =>
            {
                OnSelected(card);
            });
        }
        controller.SetTrigger("Show");

        Refresh();
    }

    /// <summary>
    /// Clicking an unpicked card picks it, and when the limit is already reached the oldest pick is
    /// dropped first; clicking a picked card unpicks it. Example with max 2: after picking A and B,
    /// clicking C unpicks A and leaves B and C.
    /// </summary>
    public void OnSelected(CardUI a_card)
    {
        if (!isSelectable || selectableMax == 0)
        {
            return;
        }

        if (!_cardsSelected.Contains(a_card))
        {
            if (_cardsSelected.Count >= selectableMax)
            {
                _cardsSelected[0].SetSelected(false);
                _cardsSelected.RemoveAt(0);
            }
           
            _cardsSelected.Add(a_card);
            a_card.SetSelected(true);
        }
        else
        {
            a_card.SetSelected(false);
            _cardsSelected.Remove(a_card);
        }
        
        Refresh();
    }

    /// <summary>
    /// Shows the finish label when picking is off, the count over the limit such as "1/3" while
    /// picks are short, and the steal label once the limit is reached.
    /// </summary>
    void Refresh()
    {
        if (!isSelectable)
        {
            buttonText.text = LocalizationManager.Localize("GENERIC_FINISH");
        }
        else if (_cardsSelected.Count < selectableMax)
        {
            buttonText.text = _cardsSelected.Count + "/" + selectableMax;
        }
        else
        {
            buttonText.text = LocalizationManager.Localize("GENERIC_STEAL");
        }
    }

    public void OnFinished()
    {
        // Closes when at least one card is picked, when there are no cards, or when picking is
        // off; a selectable viewer with cards and no pick stays open.
        if ((selectableMax > 0 && _cardsSelected.Count > 0) || (_cards.Count == 0 || !isSelectable))
        {
            Hide();
        }
    }
    
    public void Hide()
    {
        for (int i = 0; i < _cards.Count; i++)
        {
            CardUI card = _cards[i];
            card.onClick.RemoveAllListeners();
        }

        if (onAnimationLaunched != null)
        {
            onAnimationLaunched.Invoke();
        }

        // With no card left to move back, nothing calls OnCardAnimationFinished: finish here.
        if (_cards.Count == 0 && onFinish != null)
        {
            onFinish.Invoke();
        }
        
        for (int i = 0; i < _cards.Count; i++)
        {
            CardUI card = _cards[i];
            card.objectivePosition = card.defaultPosition;

            card.objectiveScale = card.defaultScale;
            card.objectiveRotation = card.defaultRotation;
            
            if (card.currentMovement != null)
            {
                StopCoroutine(card.currentMovement);   
            }
            
            // When each card's return finishes it calls OnCardAnimationFinished.
            card.currentMovement = StartCoroutine(card.GoToWithTime(card, 0.3f, () =>
            {
                OnCardAnimationFinished(card);
            }));
        }

        controller.SetTrigger("Hide");
    }

    /// <summary>
    /// Picks go into cardsSelected before the view is destroyed, and onFinish runs only after the
    /// last card, so its listeners see the full result.
    /// </summary>
    void OnCardAnimationFinished(CardUI a_card)
    {
        if (_cardsSelected.Contains(a_card))
        {
            cardsSelected.Add(a_card);
        }
        
        _cards.Remove(a_card);
        GameUI.Instance.cardsManager.DestroyCard(a_card);
        
        if (_cards.Count == 0)
        {
            if (onFinish != null)
                onFinish.Invoke();
            
            _cardsSelected = new List<CardUI>();
        }
    }
}
