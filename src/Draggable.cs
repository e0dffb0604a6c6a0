/*
 * Makes an object draggable with the first touch. Each instance raycasts from the touch, and once
 * its own collider or a child collider is pressed, the press turns into a drag after more than one
 * pixel of movement or timeBeforeDrag seconds of holding. While dragging, the object follows the
 * finger on the x/z plane. On release it raycasts for a DropZone that accepts it and hands itself
 * over, or else tweens back to defaultPosition. The GoTo coroutines animate position, scale and
 * rotation toward the objective fields, which drop zones fill in before starting them.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Draggable : MonoBehaviour
{
	[Header("Settings")]
	public string							layerName			= string.Empty;
	public bool								isDraggable			= true;
	/// <summary>
	/// Seconds a press must be held before it becomes a drag even without movement; with 0.2, a
	/// finger held still for 0.25 s starts a drag.
	/// </summary>
	public float							timeBeforeDrag		= 0.2f;
	/// <summary>
	/// Maps the elapsed fraction of a GoTo tween (0 to 1) to the interpolation fraction; the
	/// default curve is linear.
	/// </summary>
	public AnimationCurve					displacementCurve	= new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	[Header("Events")]
	public  UnityEvent						onDragStart;
	public  UnityEvent						onDrag;
	public  UnityEvent						onDropFail;
	public  UnityEvent						onDropSucess;
	public  UnityEvent						onClick;
	[Header("Memory")]
	internal	Vector3						defaultPosition			= Vector3.zero;
	internal	Vector3						defaultScale			= Vector3.one;
	internal	Vector3						defaultRotation			= Vector3.zero;
	internal	Vector3						objectivePosition		= Vector3.zero;
	/// <summary>
	/// Per-axis mask for the GoTo tweens: an axis is animated only where its component is above
	/// zero, so Vector3.one moves all three.
	/// </summary>
	internal	Vector3						objectivePositionApply	= Vector3.zero;
	internal	Vector3						objectiveScale			= Vector3.one;
	internal	Vector3						objectiveRotation		= Vector3.zero;
	/// <summary>
	/// Tween currently driving this object, kept so that a new drag or a new tween can stop it
	/// first.
	/// </summary>
	internal	Coroutine					currentMovement;
	internal	float						margeHeight				= 0;
	DropZone								_drop;
	/// <summary>
	/// Time of the press on this object; DateTime.MinValue means no press is in progress.
	/// </summary>
	private		DateTime					_inputDown				= DateTime.MinValue;
	protected	Vector2						_memoryInput;
	protected	float						_deltaMove;
	bool									_dragDetected			= false;
	protected	Vector3						_memoryScreenSpace;
	/// <summary>
	/// Offset between the object and the world point under the finger at grab time, kept so the
	/// object's center does not jump to the finger.
	/// </summary>
	protected	Vector3						_memoryOffset;
	protected	Vector3						_memoryPosition;
	/// <summary>
	/// Screen position recorded by Drop and flagged by hasMemorized until Reset clears the flag.
	/// </summary>
	internal	Vector2						memorizedInputPosition	= Vector2.zero;
	internal	bool						hasMemorized 			= false;

	/// <summary>
	/// Determine if this can be dragg and dropped.
	/// </summary>
	public	virtual bool					canBeDragged			{ get { return isDraggable; } }

	/// <summary>
	/// The current pivot.
	/// </summary>
	internal DropZone 							drop					{ get { return _drop; } }

	private void Awake()
	{

	}

	private void OnDestroy()
	{
		// Only stops coroutines run by this component; tweens started by a drop zone run on that
		// zone.
		this.StopAllCoroutines();
	}

	internal static Vector3 inputPosition
	{
		// Reads only the first touch, as do the two flags below; EventTrigger3D reads those flags
		// and DropZoneUI reads this position.
		get { return Input.GetTouch(0).position; }
	}

	internal static bool isTouchBegan
	{
		get { return (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began); }
	}

	internal static bool isTouchEnd
	{
		get { return (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)); }
	}

	protected virtual void OnStartDrag()
	{

	}

	protected virtual void OnDrag()
	{

	}

	protected virtual void OnDropFail()
	{

	}

	protected virtual void OnDropSucess()
	{

	}

	protected virtual void OnClick()
	{

	}

	public void Reset()
	{
		this.transform.position = defaultPosition;
		hasMemorized = false;
	}

	/// <summary>
	/// Records the object's screen depth and the grab offset for Displacement, fires onDragStart,
	/// and stops any running tween so it cannot pull the object away from the finger before the
	/// OnStartDrag hook runs.
	/// </summary>
	public void ActivateDrag()
	{
		_inputDown = DateTime.Now;
		_dragDetected = true;
		_memoryScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
		_memoryOffset = transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (inputPosition.x, inputPosition.y, _memoryScreenSpace.z));
		_memoryPosition = this.transform.position;
		if(onDragStart != null)
		{
			onDragStart.Invoke();
		}
		if(currentMovement != null)
		{
			base.StopCoroutine(currentMovement);
		}
		this.OnStartDrag();
	}

	protected virtual void Update()
	{
		// Every instance raycasts on a new touch, and only the one whose collider, or a child
		// collider under it, is hit records the press.
		if(isTouchBegan)
		{
			Ray ray = Camera.main.ScreenPointToRay(inputPosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit))
			{
				// object detected
				Draggable hitDraggable = hit.collider.gameObject.GetComponent<Draggable>();
				if(hitDraggable == null)
				{
					hitDraggable = hit.collider.gameObject.GetComponentInParent<Draggable>();
				}
				if(hitDraggable == this)
				{
					this._inputDown = DateTime.Now;
					this._deltaMove = 0;
					_memoryInput = (Vector2)inputPosition;
				}
			}
		}
		// A release drops only if a drag had started; a short tap just clears the press state and
		// leaves clicks to OnClickDetected.
		if(isTouchEnd)
		{
			if(this._inputDown > DateTime.MinValue && _dragDetected)
			{
				this.Drop();
			}
			_dragDetected = false;
			this._inputDown = DateTime.MinValue;
		}
		if(canBeDragged && this._inputDown > DateTime.MinValue)
		{
			_deltaMove = Vector2.Distance(_memoryInput, (Vector2)inputPosition);
			// A press becomes a drag after more than one pixel of finger movement or after
			// timeBeforeDrag seconds; for example, moving 2 px within 0.05 s already qualifies.
			if(this._deltaMove > 1 || DateTime.Now.Subtract(this._inputDown).TotalSeconds > TimeSpan.FromSeconds(timeBeforeDrag).TotalSeconds)
			{
				// ActivateDrag runs once per press; later frames only fire onDrag and OnDrag and
				// move the object.
				if(!_dragDetected)
				{
					ActivateDrag();
					_dragDetected = true;
				}
				if(_dragDetected)
				{
					if(onDrag != null)
					{
						onDrag.Invoke();
					}
					this.OnDrag();
					Displacement();
				}
			}
		}
	}

	public void OnClickDetected()
	{
		// Skips the click while a drag is active, so a drag release does not also count as a
		// click.
		if(!_dragDetected)
		{
			if(this.onClick != null)
			{
				this.onClick.Invoke();
			}
			this.OnClick();
		}
	}

	protected void Displacement()
	{
		// Projects the finger onto the object's current screen depth and adds the grab offset; y
		// stays unchanged, so the object slides only along x and z.
		Vector3 _screenSpace = Camera.main.WorldToScreenPoint(this.transform.position);
		Vector3 currentScreenSpace = new Vector3(inputPosition.x, inputPosition.y, _screenSpace.z);
		Vector3 _transitionPosition = Camera.main.ScreenToWorldPoint(currentScreenSpace) + _memoryOffset;
		_transitionPosition.y = transform.position.y;
		this.transform.position = _transitionPosition;
	}

	/// <summary>
	/// Resolves a drop exactly as Drop does, but at the given screen position and without recording
	/// memorizedInputPosition.
	/// </summary>
	public void SimulateDrop(Vector2 a_position)
	{
		Ray ray = Camera.main.ScreenPointToRay(a_position);
		RaycastHit[] hits = null;
		// Rays reach 100 units; when layerName is set, only colliders on that layer count.
		if(!(string.IsNullOrEmpty(layerName)))
		{
			hits = Physics.RaycastAll(ray, 100, 1 << LayerMask.NameToLayer(layerName));
		}
		else
		{
			hits = Physics.RaycastAll(ray, 100);
		}
		// The first hit whose DropZone, on the collider or a parent, accepts this object wins and
		// ends the search; hits are taken in the order RaycastAll returns them.
		foreach(RaycastHit hit in hits)
		{
			DropZone hitZone = hit.collider.gameObject.GetComponent<DropZone>();
			if(hitZone == null)
			{
				hitZone = hit.collider.gameObject.GetComponentInParent<DropZone>();
			}
			if(hitZone != null && hitZone.IsValid(this))
			{
				_drop = hitZone;
				_drop.DropAction(this);
				if(onDropSucess != null)
				{
					onDropSucess.Invoke();
				}
				this.OnDropSucess();
				return;
			}
		}
		if(onDropFail != null)
		{
			onDropFail.Invoke();
		}
		this.OnDropFail();
		// No zone accepted the object: after the fail events, it tweens back to its default
		// position and scale in 0.3 s on all axes, and the rotation target stays as it was.
		objectiveScale			= defaultScale;
		objectivePosition		= defaultPosition;
		objectivePositionApply	= Vector3.one;
		currentMovement = base.StartCoroutine(GoToWithTime(this, 0.3f, null));
	}

	void Drop()
	{
		// Unlike the touch handling in Update, the drop point is read from Input.mousePosition.
		memorizedInputPosition = Input.mousePosition;
		hasMemorized = true;

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit[] hits = null;
		if(!(string.IsNullOrEmpty(layerName)))
		{
			hits = Physics.RaycastAll(ray, 100, 1 << LayerMask.NameToLayer(layerName));
		}
		else
		{
			hits = Physics.RaycastAll(ray, 100);
		}
		// Same search as in SimulateDrop: the first accepting DropZone takes the object through
		// DropAction, then the success events fire.
		foreach(RaycastHit hit in hits)
		{
			DropZone hitZone = hit.collider.gameObject.GetComponent<DropZone>();
			if(hitZone == null)
			{
				hitZone = hit.collider.gameObject.GetComponentInParent<DropZone>();
			}
			if(hitZone != null && hitZone.IsValid(this))
			{
				_drop = hitZone;
				_drop.DropAction(this);
				if(onDropSucess != null)
				{
					onDropSucess.Invoke();
				}
				this.OnDropSucess();
				return;
			}
		}
		if(onDropFail != null)
		{
			onDropFail.Invoke();
		}
		this.OnDropFail();
		// Same fallback as in SimulateDrop: the object tweens back to its default position and
		// scale over 0.3 s.
		objectiveScale			= defaultScale;
		objectivePosition		= defaultPosition;
		objectivePositionApply	= Vector3.one;
		currentMovement = base.StartCoroutine(GoToWithTime(this, 0.3f, null));
	}

	public IEnumerator GoToWithSpeed(Draggable a_object, float a_speed, System.Action a_delegate)
	{
		if(a_object != null)
		{
			bool	isFinished		= false;
			Vector3 basePosition	= a_object.transform.position;
			Vector3 baseScale		= a_object.transform.localScale;
			Vector3 baseRotation	= a_object.transform.rotation.eulerAngles;

			// Duration is distance over speed; 5 units at speed 10 gives 0.5 s.
			float totalDuration = Vector3.Distance(a_object.transform.position, a_object.objectivePosition) / a_speed;
			float currentDuration = 0;
			while(!isFinished)
			{
				// On the frame after elapsed time passes the total, time is clamped to the total
				// so the last step lands on curve(1); a destroyed object compares equal to null
				// and also ends the loop.
				if(a_object == null || currentDuration > totalDuration)
				{
					currentDuration = totalDuration;
					isFinished = true;
				}
				float currentPercent = 1;
				// A zero duration skips the curve and applies the end values directly.
				if(totalDuration > 0)
				{
					currentPercent = displacementCurve.Evaluate(currentDuration / totalDuration);
				}
				if(a_object != null)
				{
					Vector3 position = a_object.transform.position;
					// Each value interpolates from the values captured at the start, not from the
					// previous frame, so the curve shapes the whole path.
					if(a_object.objectivePositionApply.x > 0)
						position.x = Mathf.Lerp(basePosition.x, a_object.objectivePosition.x, currentPercent);
					if(a_object.objectivePositionApply.y > 0)
						position.y = Mathf.Lerp(basePosition.y, a_object.objectivePosition.y, currentPercent);
					if(a_object.objectivePositionApply.z > 0)
						position.z = Mathf.Lerp(basePosition.z, a_object.objectivePosition.z, currentPercent);
					a_object.transform.position = position;
					Vector3 scale = a_object.transform.localScale;
					scale.x = Mathf.Lerp(baseScale.x, a_object.objectiveScale.x, currentPercent);
					scale.y = Mathf.Lerp(baseScale.y, a_object.objectiveScale.y, currentPercent);
					scale.z = Mathf.Lerp(baseScale.z, a_object.objectiveScale.z, currentPercent);
					a_object.transform.localScale = scale;
					// Rotation is interpolated per Euler component, not as a quaternion.
					Vector3 rotation = a_object.transform.rotation.eulerAngles;
					rotation.x = Mathf.Lerp(baseRotation.x, a_object.objectiveRotation.x, currentPercent);
					rotation.y = Mathf.Lerp(baseRotation.y, a_object.objectiveRotation.y, currentPercent);
					rotation.z = Mathf.Lerp(baseRotation.z, a_object.objectiveRotation.z, currentPercent);
					a_object.transform.rotation = Quaternion.Euler(rotation);
					currentDuration += Time.deltaTime;
				}
				yield return new WaitForEndOfFrame();
			}
			// Clears the handle so callers see no movement running; the delegate runs afterwards,
			// even when a null object skipped the tween.
			a_object.currentMovement = null;
		}
		if(a_delegate != null)
		{
			a_delegate();
		}
	}
	/// <summary>
	/// Same tween as GoToWithSpeed but with a fixed duration; drops use 0.3 s.
	/// </summary>
	public IEnumerator GoToWithTime(Draggable a_object, float a_duration, Action a_delegate = null)
	{
		if(a_object != null)
		{
			bool	isFinished		= false;
			Vector3 basePosition	= a_object.transform.position;
			Vector3 baseScale		= a_object.transform.localScale;
			Vector3 baseRotation	= a_object.transform.rotation.eulerAngles;

			float totalDuration = a_duration;
			float currentDuration = 0;
			while(!isFinished)
			{
				if(a_object == null || currentDuration > totalDuration)
				{
					currentDuration = totalDuration;
					isFinished = true;
				}
				float currentPercent = 1;
				if(totalDuration > 0)
				{
					currentPercent = displacementCurve.Evaluate(currentDuration / totalDuration);
				}
				if(a_object != null)
				{
					Vector3 position = a_object.transform.position;
					if(a_object.objectivePositionApply.x > 0)
						position.x = Mathf.Lerp(basePosition.x, a_object.objectivePosition.x, currentPercent);
					if(a_object.objectivePositionApply.y > 0)
						position.y = Mathf.Lerp(basePosition.y, a_object.objectivePosition.y, currentPercent);
					if(a_object.objectivePositionApply.z > 0)
						position.z = Mathf.Lerp(basePosition.z, a_object.objectivePosition.z, currentPercent);
					a_object.transform.position = position;
					Vector3 scale = a_object.transform.localScale;
					scale.x = Mathf.Lerp(baseScale.x, a_object.objectiveScale.x, currentPercent);
					scale.y = Mathf.Lerp(baseScale.y, a_object.objectiveScale.y, currentPercent);
					scale.z = Mathf.Lerp(baseScale.z, a_object.objectiveScale.z, currentPercent);
					a_object.transform.localScale = scale;
					Vector3 rotation = a_object.transform.rotation.eulerAngles;
					rotation.x = Mathf.Lerp(baseRotation.x, a_object.objectiveRotation.x, currentPercent);
					rotation.y = Mathf.Lerp(baseRotation.y, a_object.objectiveRotation.y, currentPercent);
					rotation.z = Mathf.Lerp(baseRotation.z, a_object.objectiveRotation.z, currentPercent);
					a_object.transform.rotation = Quaternion.Euler(rotation);
					currentDuration += Time.deltaTime;
				}
				yield return new WaitForEndOfFrame();
			}
			a_object.currentMovement = null;
		}
		if(a_delegate != null)
		{
			a_delegate();
		}
	}
}
