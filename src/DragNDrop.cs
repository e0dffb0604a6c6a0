/*
 * Lets a 3D object be dragged with the left mouse button: a press whose raycast hits this object
 * or one of its children starts the drag, each frame while held moves the object under the cursor
 * at the screen depth it had when grabbed, and releasing the button ends it.
 */
using UnityEngine;

public class DragNDrop : MonoBehaviour
{
    private bool _isDown = false;
    private Vector3 _memoryScreenSpace;
    private Vector3 _memoryOffset;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var dGameObject = GetClickedObject(out var dHit);

            var dDraggable = dGameObject != null ? dGameObject.GetComponentInParent<DragNDrop>() : null;
            // GetComponentInParent lets colliders on child objects start the drag, but only the
            // nearest DragNDrop above the hit collider reacts.
            if (dDraggable == this)
            {
                _isDown = true;
                _memoryScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
                // Stores the gap between the object's position and the cursor's world point, so
                // the grab point stays under the cursor instead of the centre snapping to it.
                _memoryOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _memoryScreenSpace.z));
            }
        }

        if (Input.GetMouseButtonUp(0))
            _isDown = false;

        if (_isDown)
        {
            var dPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _memoryScreenSpace.z);
            var dWorldPoint = Camera.main.ScreenToWorldPoint(dPoint) + _memoryOffset;
            transform.position = dWorldPoint;
        }
    }
    
    private GameObject GetClickedObject(out RaycastHit hit)
    {
        GameObject dTarget = null;
        var dRay = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(dRay.origin, dRay.direction * 1000f, out hit))
        {
            dTarget = hit.collider.gameObject;
        }
        return dTarget;
    }
}
