/*
 * Caches the materials of all child mesh renderers, inactive ones included, and sets their _Color
 * to the chosen colour or back to white. With isTint set, the tint is applied in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class TintObject : MonoBehaviour
{
    public bool isTint = false;
    public Color color = Color.white;

    private List<Material> materials = new List<Material>();

    private void Awake()
    {
        foreach (MeshRenderer renderer in this.GetComponentsInChildren<MeshRenderer>(true))
        {
            // Reading renderer.material gives each renderer its own material instance, so tinting
            // leaves shared materials unchanged.
            this.materials.Add(renderer.material);
        }

        if (this.isTint)
        {
            this.Tint();
        }
    }


    public void Tint()
    {
        foreach (Material mat in this.materials)
        {
            mat.SetColor("_Color", this.color);
        }
    }

    public void ResetTint()
    {
        foreach (Material mat in this.materials)
        {
            mat.SetColor("_Color", Color.white);
        }
    }
}
