/*
 * A Button3D that also carries a TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class RealButton3D : Button3D {
    public TextMeshPro text;
}
