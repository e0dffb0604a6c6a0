/*
 * Turns a UI Slider into a two-state toggle bound to a BoolReference and kept in PlayerPrefs under
 * the variable's name. Awake reads the stored string, sets the slider to 0 or 1, and applies the
 * value. OnEnd reads the flag that OnMove set since the last OnStart. A tap with no drag flips the
 * value, and a drag settles on the nearer end. Each settle stops any running GoTo coroutine before
 * starting a new one, so only one animation moves the slider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderCustom : MonoBehaviour
{
    public BoolReference value;
    public float speed = 1;
    public Text textLeft;
    public Text textRight;

    private Slider slider;
    private Coroutine _routine;
    private bool _hasMoved;

    public void Awake()
    {
        slider = GetComponent<Slider>();

        bool _value = false;
        // If there is no key, the default is "False". If parsing fails, TryParse also leaves
        // false.
        bool.TryParse(PlayerPrefs.GetString(value.Variable.name, false.ToString()), out _value);

        slider.value = _value ? 1 : 0;
        OnValueChanged(_value);
    }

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
        if (!_hasMoved)
        {
            if (value.Value == false)
            {
                if (_routine != null)
                {
                    StopCoroutine(_routine);
                }

                _routine = StartCoroutine(GoTo(1, speed));
                OnValueChanged(true);
            }
            else if (value.Value == true)
            {
                if (_routine != null)
                {
                    StopCoroutine(_routine);
                }

                _routine = StartCoroutine(GoTo(0, speed));
                OnValueChanged(false);
            }
        }
        else
        {
			// After a drag, the midpoint decides: 0.6 goes to 1, and 0.5 goes to 0.
			if (slider.value > 0.5f)
			{

				if (_routine != null)
				{
					StopCoroutine(_routine);
				}

				_routine = StartCoroutine(GoTo(1, speed));
				OnValueChanged(true);
			}
			else
			{
				if (_routine != null)
				{
					StopCoroutine(_routine);
				}

				_routine = StartCoroutine(GoTo(0, speed));
				OnValueChanged(false);
			}
		}

        _hasMoved = false;
    }

    private void OnValueChanged(bool a_value)
    {
        value.Variable.Value = a_value;

        PlayerPrefs.SetString(value.Variable.name, value.Variable.Value.ToString());
        PlayerPrefs.Save();

        Color _color = textLeft.color;
        // The label for the inactive side is drawn at half alpha.
        _color.a = a_value ? 0.5f : 1f;
        textLeft.color = _color;

        _color = textRight.color;
        _color.a = a_value ? 1f : 0.5f;
        textRight.color = _color;
    }

    IEnumerator GoTo(float a_value, float a_speed)
    {
        float way = a_value < slider.value ? -1 : 1;

        while (a_value != slider.value)
        {
            float additionalValue = a_speed * Time.deltaTime;

            // This snaps onto the target when the remaining gap is smaller than one step. For
            // example, with speed 1, deltaTime 0.02 and a gap of 0.01, the slider lands exactly on
            // the target, so the exact-equality loop ends instead of overshooting.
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
}
