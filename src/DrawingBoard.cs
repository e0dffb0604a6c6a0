/*
 * Deck counterpart of the cemetery view. LaunchDraw passes WaitAndLaunch, with the delay, a
 * callback that spawns a DrawCardWidget under drawLocator, and the count text follows
 * Game.context.deck.
 */
using UnityEngine;

using TMPro;


public class DrawingBoard : MonoBehaviour
{
	public Transform drawLocator;
	public DrawCardWidget model;
	public TextMeshPro cardsCount;

	public void LaunchDraw(ACard a_card, float a_delay, System.Action a_onAnimationFinished)
	{
		new WaitAndLaunch(this, 
			() => 
			{
				GameObject widgetObject = Instantiate(model.gameObject);
				widgetObject.transform.SetParent(drawLocator, false);
				DrawCardWidget widget = widgetObject.GetComponent<DrawCardWidget>();
				widget.Fill(a_card, a_onAnimationFinished);
			}, a_delay, true);
	}

	public void Refresh()
	{
		cardsCount.text = Game.context.deck.CountCards.ToString();
	}

	private void Awake()
	{
		// Refresh runs on each OnDeckChanged event; OnDestroy removes the listener so a destroyed
		// board is not called.
		InstanceManager<EventManager>.Instance.Register(ETrigger.OnDeckChanged, Refresh);
	}
	
	private void OnDestroy()
	{
		InstanceManager<EventManager>.Instance.Unregister(ETrigger.OnDeckChanged, Refresh);
	}
}
