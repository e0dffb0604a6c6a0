/*
 * Draggable widget that hides its GameObject in Awake; ActivateNeedy does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetDraggableWidget : Draggable
{
    internal Player target;

    public int width;

    public Animator animator;

    public void ActivateNeedy()
    {
        return;
    }

    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
