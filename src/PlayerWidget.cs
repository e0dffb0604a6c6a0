/*
 * Edits one PlayerConfig in a setup list: a name field and a two-state slider for isDrinking.
 * OnStart, OnMove and OnEnd track a press on the slider. A tap toggles the value, and a drag snaps
 * to the nearer end. Either way, a coroutine animates the slider to 0 or 1. Every change is
 * written to the PlayerConfig and reported through onValueChanged; removal is reported through
 * onRemove.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerWidget : MonoBehaviour
{
	public InputField nameText;

	PlayerConfig _player;
	
	#region Public Attributes

	internal Action onValueChanged;
	internal Action<PlayerWidget> onRemove;
	public Slider slider;
	public float speed = 1; // 1 = full slider each second

	#endregion Public Attributes

	#region Private Attributes - Mouvement

	Coroutine routine;

	bool _hasMoved;

	#endregion Attributes

	#region Properties

	internal PlayerConfig player { get { return _player; } }

	#endregion Properties

	#region Public Methods

	public void Fill(PlayerConfig a_player)
	{
		_player = a_player;
		nameText.text = _player.name;
		// Sets the slider directly, with no animation and no onValueChanged call.
		slider.value = _player.isDrinking ? 1 : 0;
	}

	public void OnNameChanged() {
		_player.name = nameText.text;
		OnValueChanged();
	}

	public void OnRemove()
	{
		if (onRemove != null)
		{
			onRemove(this);
		}
	}

	#region Slider All

	public void OnStart()
	{
		_hasMoved = false;
	}

	public void OnMove()
	{
		_hasMoved = true;
	}

	public void OnEnd()
	{
		// No movement between press and release counts as a tap and flips the current isDrinking
		// value.
		if (_hasMoved == false)
		{
			if (_player.isDrinking == false)
			{
				if (routine != null)
				{
					StopCoroutine(routine);
				}
				routine = StartCoroutine(GoTo(1, speed));
				OnSetIsDrinking(true);
			}
			else if (_player.isDrinking == true)
			{
				if (routine != null)
				{
					StopCoroutine(routine);
				}
				routine = StartCoroutine(GoTo(0, speed));
				OnSetIsDrinking(false);
			}
		}
		else
		{
			// After a drag, values above 0.5 snap to 1 and the rest snap to 0.
			if (slider.value > 0.5f)
			{
				// Any running animation is stopped first so that two coroutines do not pull the
				// slider in opposite directions.
				if (routine != null)
				{
					StopCoroutine(routine);
				}
				routine = StartCoroutine(GoTo(1, speed));
				OnSetIsDrinking(true);
			}
			else
			{
				if (routine != null)
				{
					StopCoroutine(routine);
				}
				routine = StartCoroutine(GoTo(0, speed));
				OnSetIsDrinking(false);
			}
		}
		_hasMoved = false;
	}

	#endregion

	#endregion Public Methods

	#region Private Methods

	void OnSetIsDrinking(bool a_value)
	{
		_player.isDrinking = a_value;
		OnValueChanged();
	}

	void OnValueChanged()
	{
		if (onValueChanged != null)
		{
			onValueChanged();
		}
	}

	IEnumerator GoTo(float a_value, float a_speed)
	{
		float way = a_value < slider.value ? -1 : 1;
		while (a_value != slider.value)
		{
			float additionalValue = a_speed * Time.deltaTime;
			// The last step lands exactly on the target, which ends the equality loop. With speed
			// 1 and a 0.02 s frame, the slider moves 0.02 per frame, so going from 0 to 1 takes
			// about 50 frames.
			if (Mathf.Abs(a_value - slider.value) < additionalValue)
			{
				slider.value = a_value;
			}
			else
			{
				slider.value += way * additionalValue;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	#endregion Private Methods
}
