using UnityEngine;

/// <summary>
/// Adds no members; it only names the pack passed to the pack-changed handlers.
/// </summary>
public class PackWidget : MonoBehaviour
{
}
