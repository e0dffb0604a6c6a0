/*
 * Runs a callback once after a delay, on a coroutine hosted by the given MonoBehaviour. The
 * constructor starts the wait unless a_autoLaunch is false. Start and Stop return the instance so
 * calls can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitAndLaunch
{
	private MonoBehaviour _context;
	private Action _callback;
	private Coroutine _routine;
    private float _waitTime = 1f;

	public WaitAndLaunch(MonoBehaviour a_context, Action a_callback, float a_waitTime, bool a_autoLaunch = true)
    {
		_context = a_context;
		_callback = a_callback;
        _waitTime = a_waitTime;

		if(a_autoLaunch == true)
        {
			Start();
        }
    }

    public WaitAndLaunch Start()
    {
		// With a null context, Start only logs, and the callback never runs.
		if (_context != null)
        {
			_routine = _context.StartCoroutine(this.WaitAndLaunchRoutine());
		} else
        {
			Debug.Log("Context of the launch is null");
        }

        return this;
    }

    public WaitAndLaunch Stop()
    {
		if (_routine != null)
        {
			if (_context != null)
            {
				_context.StopCoroutine(_routine);
            }

			_routine = null;
        }

		return this;
    }

	IEnumerator WaitAndLaunchRoutine()
    {
		yield return new WaitForSeconds(_waitTime);

		if (_callback != null)
        {
			_callback();
        }

        // Clearing the handle here makes a later Stop do nothing.
        _routine = null;
	}
}
