using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special cards' power budget: one step per power point, lit as the power tokens arrive.
/// </summary>
public class ProgressBarWidget : MonoBehaviour
{
    /// <summary>
    /// One per power point, in order; a step is shown once its point is spent.
    /// </summary>
    public List<GameObject> steps = new List<GameObject>();

    private int _max;
    private int _current;

    public int current
    {
        get { return _current; }
    }

    /// <summary>
    /// Where the next power token lands: the first step not yet lit, or the last one when all are.
    /// </summary>
    public Transform currentLocator
    {
        get { return steps[Mathf.Min(_current, steps.Count - 1)].transform; }
    }

    public void Fill(int a_max)
    {
        _max = a_max;
        Refresh();
    }

    public void Reset()
    {
        _current = 0;
        Refresh();
    }

    /// <summary>
    /// Wired to PowerWidget.onPowerAnimationFinsished: each token that arrives spends one point,
    /// up to the budget.
    /// </summary>
    public void OnPowerArrived()
    {
        _current = Mathf.Min(_current + 1, _max);
        Refresh();
    }

    private void Refresh()
    {
        for (int i = 0; i < steps.Count; i++)
        {
            steps[i].SetActive(i < _current);
        }
    }
}
