/*
 * Base class for menu screens. When enabled with isBlockingRaycast set and no blocker made yet, it
 * adds a child object carrying a 3000 by 3000 BoxCollider and a Button3D. OnClose hides the
 * current menu screen.
 */
using UnityEngine;
using DG.Tweening;

public abstract class AScreenController : MonoBehaviour
{
    public bool isBlockingRaycast = true;

    private BoxCollider _collider;

    public virtual void OnEnable()
    {
        // The null check means the blocker is created once and is kept when the screen is disabled
        // and enabled again.
        if (isBlockingRaycast && _collider == null)
        {
            GameObject go = new GameObject();
            go.transform.SetParent(transform, false);
            _collider = go.AddComponent<BoxCollider>();
            _collider.size = new Vector3(3000, 3000, 1);
            go.AddComponent<Button3D>();
            go.transform.name = "(tmp) Blocker";
        }
    }

    public void OnClose()
    {
        MenuController.Instance.HideCurrent();
    }
}
