/*
 * Measures world-space width and height as the x and y distances between two marker objects,
 * recomputed on every read.
 */
using UnityEngine;

public class SizeWidget : MonoBehaviour {
    [SerializeField] GameObject topLeft;
    [SerializeField] GameObject bottomRight;

    public float width { get { return bottomRight.transform.position.x - topLeft.transform.position.x; } }

    public float height { get { return bottomRight.transform.position.y - topLeft.transform.position.y; } }
}
