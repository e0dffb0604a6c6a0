using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen whose buttons each report their own index as the choice, then hide it.
/// </summary>
public class ScreenChoices : AScreenSimple<ChoiceCallback>
{
    /// <summary>
    /// Every live instance registers itself here in Awake and leaves in OnDestroy.
    /// </summary>
    public static List<ScreenChoices> list = new List<ScreenChoices>();

    private void Awake()
    {
        list.Add(this);
    }

    private void OnDestroy()
    {
        list.Remove(this);
    }

    /// <summary>
    /// Hooked to each button with that button's index; what an index means is up to the delegate.
    /// </summary>
    public void OnChoice(int a_index)
    {
        _callback.choiceIndex = a_index;
        Hide();
    }
}
