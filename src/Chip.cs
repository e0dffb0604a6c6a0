using System;
using UnityEngine;

/// <summary>
/// A page dot: it lights up when its page is reached, and its button reports the click.
/// </summary>
public class Chip : MonoBehaviour
{
    public GameObject activeFeedback;

    internal Action<Chip> onClick;

    public void SetActive(bool a_isActive)
    {
        activeFeedback.SetActive(a_isActive);
    }

    /// <summary>
    /// Hooked to the chip's button.
    /// </summary>
    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
