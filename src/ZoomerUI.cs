/*
 * Keeps a list of zoomed cards and lays them out in a centred row at the zoom transform, animating
 * each toward its spot. Add, remove and set calls are ignored while canZoom is false unless
 * forced. Removed cards are sent back to their default position and scale. Reset only re-enables
 * zooming.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZoomerUI : MonoBehaviour {
    internal List<CardUI> cardsZoomed = new List<CardUI>();
    public Transform zoom;
    public bool canZoom = true;

    public void AddCard(CardUI a_card, bool a_force = false) {
        if ((!canZoom && !a_force) || a_card == null) return;
        
        if (cardsZoomed.Contains(a_card))
            return;

        cardsZoomed.Add(a_card);
        // Zoomed cards are shown at full scale; Display does not set scale.
        a_card.objectiveScale = Vector3.one;
        Display();
    }

    public void AddCards(List<CardUI> a_cards, bool a_force = false) {
        foreach (CardUI card in a_cards) {
            AddCard(card, a_force);
        }
    }

    public void RemoveCard(CardUI a_card, bool a_force = false) {
        if ((!canZoom && !a_force) || a_card == null) return;

        a_card.objectivePosition = a_card.defaultPosition;
        a_card.objectiveScale = a_card.defaultScale;
        a_card.objectivePositionApply = new Vector3(1, 1, 1);

        if (a_card.currentMovement != null) {
            StopCoroutine(a_card.currentMovement);
        }
        // Stops any running move so only one coroutine drives the card back.
        a_card.currentMovement = StartCoroutine(a_card.GoToWithTime(a_card, 0.3f));

        cardsZoomed.Remove(a_card);
        Display();
    }

    public void RemoveCards(List<CardUI> a_cards, bool a_force = false) {
        foreach (CardUI card in a_cards) {
            RemoveCard(card, a_force);
        }
    }

    public void SetCards(List<CardUI> a_cards, bool a_force = false) {
        if (!canZoom && !a_force) return;

        // Iterates backwards because RemoveCard takes each entry out of cardsZoomed; Clear then
        // drops null entries, which RemoveCard skips.
        for(int i = cardsZoomed.Count - 1; i >= 0; i--) {
            RemoveCard(cardsZoomed[i], a_force);
        }
        cardsZoomed.Clear();
        if(a_cards != null) {
            foreach (CardUI card in a_cards) {
                AddCard(card, a_force);
            }
        }
    }

    void Display() {
        cardsZoomed.RemoveAll(x => x == null);
        for (int i = 0; i < cardsZoomed.Count; i++) {
            CardUI element = cardsZoomed[i];
            Vector3 pos = zoom.position;
            // Uses the current card's width for every slot; with three cards 2 wide, the x offsets
            // are -2, 0 and 2.
            float totalWidth = cardsZoomed.Count * element.cardWidth;
            float offset = i * element.cardWidth;
            pos.x = zoom.position.x + offset - ((totalWidth / 2) - (element.cardWidth / 2));
            element.objectivePosition = pos;
            element.objectiveRotation = Vector3.zero;
            element.objectivePositionApply = new Vector3(1, 1, 1);

            if (element.currentMovement != null) {
                StopCoroutine(element.currentMovement);
            }
            element.currentMovement = StartCoroutine(element.GoToWithTime(element, 0.3f));
        }
    }

    public void Reset() {
        canZoom = true;
    }
}
