/*
 * Exposes a UnityEvent for a 3D button; the class only holds the event, which other code
 * subscribes to and invokes.
 */
using UnityEngine;
using UnityEngine.Events;

public class Button3D : MonoBehaviour
{
    public UnityEvent onClick = new UnityEvent();
}
