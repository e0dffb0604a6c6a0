/*
 * Fires a Button3D's onClick on a press and release over the same button, using the touch phases
 * from Draggable and Input.mousePosition for the raycasts.
 */
using UnityEngine;


public class EventTrigger3D : MonoBehaviour
{
	Button3D			_focusElement;

	private void Update()
	{
		if(Draggable.isTouchBegan)
		{
			// Focus is cleared on every press, so a press on empty space cancels any earlier
			// focus.
			_focusElement = null;
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				// object detected
				Button3D hitButton = hit.collider.gameObject.GetComponent<Button3D>();
				if(hitButton == null)
				{
					hitButton = hit.collider.gameObject.GetComponentInParent<Button3D>();
				}
				if(hitButton != null)
				{
					_focusElement				= hitButton;
				}
			}
		}
		else if(Draggable.isTouchEnd)
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				// object detected
				Button3D hitButton = hit.collider.gameObject.GetComponent<Button3D>();
				if(hitButton == null)
				{
					hitButton = hit.collider.gameObject.GetComponentInParent<Button3D>();
				}
				if(hitButton != null)
				{
					// Only a release over the button that was pressed counts as a click.
					if(_focusElement == hitButton)
					{
						_focusElement.onClick.Invoke();
					}
				}
			}
		}
	}
}
