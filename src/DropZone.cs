using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Base representation of gameobject which can receive <code>Draggable</code>.
/// </summary>
public class DropZone : MonoBehaviour
{
	public	Transform					locator;
	public	bool						isDroppable					= false;
	public	UnityEvent					onDropSucess;
	private Draggable					_target;

	/// <summary>
	/// The target of this pivot.
	/// </summary>
	public Draggable target
	{
		get
		{
			return _target;
		}
	}

	/// <summary>
	/// Method used to check if this pivot can receive any other.
	/// </summary>
	/// <param name="a_target"></param>
	/// <returns></returns>
    public virtual bool IsValid(Draggable a_target)
	{
		return isDroppable;
	}

	/// <summary>
	/// Action for giving a target to this pivot.
	/// </summary>
	/// <param name="a_target"></param>
	public virtual void DropAction(Draggable a_target)
	{
		this._target = a_target;
		if(onDropSucess != null)
		{
			this.onDropSucess.Invoke();
		}
		a_target.objectiveScale			= locator.localScale;
		a_target.objectivePosition		= locator.position;
		a_target.objectivePositionApply	= Vector3.one;
		if(a_target.currentMovement != null)
		{
			// Stops a move that this zone started, so two moves never fight; one started by
			// another object keeps running.
			base.StopCoroutine(a_target.currentMovement);
		}
		a_target.currentMovement = base.StartCoroutine(a_target.GoToWithTime(a_target, 0.3f, null));
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public virtual void Reset()
	{
		isDroppable			= false;
	}
}
