using System;
using UnityEngine;

/// <summary>
/// Shows a drawn card where the widget stands for a moment, then hands its view to the current
/// hand and removes itself.
/// </summary>
public class DrawCardWidget : MonoBehaviour
{
    public float duration = 0.5f;

    /// <summary>
    /// The view joins the hand, which slides it to its place; the callback, when there is one,
    /// runs once the widget is removed.
    /// </summary>
    public void Fill(ACard a_card, Action a_onAnimationFinished)
    {
        CardUI card = GameUI.Instance.cardsManager.CreateCard(a_card);
        card.transform.SetParent(GameUI.Instance.cardsManager.locator, true);
        card.transform.position = transform.position;

        new WaitAndLaunch(this, () =>
        {
            GameUI.Instance.hand.AddCard(card);
            Destroy(gameObject);
            if (a_onAnimationFinished != null)
            {
                a_onAnimationFinished();
            }
        }, duration);
    }
}
