/*
 * Shows the discard pile for Game.context.cemetery. LaunchDraw hands WaitAndLaunch, along with the
 * delay, a callback that spawns a DrawCardWidget under drawLocator with the card and the finish
 * callback. The pile card mirrors the cemetery's last card each time OnCemeteryChanged fires.
 */
using UnityEngine;

public class Cemetery : MonoBehaviour
{
	public Transform drawLocator;
	public DrawCardWidget model;
	public CardUI       pileModel;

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
		Refresh();
	}

	public void Refresh()
	{
		// An empty cemetery hides the pile; otherwise the pile shows the last card.
		pileModel.gameObject.SetActive(Game.context.cemetery.CountCards > 0);
		if(Game.context.cemetery.CountCards > 0)
		{
			pileModel.Fill(Game.context.cemetery.GetLastCard());
		}
	}

	int	_countCardInMovement;

	public bool isValid
	{
		get { return _countCardInMovement == 0; }
	}

	private void Awake()
	{
		InstanceManager<EventManager>.Instance.Register(ETrigger.OnCemeteryChanged, Refresh);
	}
	
	private void OnDestroy()
	{
		InstanceManager<EventManager>.Instance.Unregister(ETrigger.OnCemeteryChanged, Refresh);
	}
	public void Reset()
	{
		Refresh();
	}
}
