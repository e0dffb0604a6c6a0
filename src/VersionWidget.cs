/*
 * On Awake, writes the application version with a "v " prefix into the Text component on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionWidget : MonoBehaviour
{
    private void Awake()
    {
        Text text = GetComponent<Text>();
        text.text = "v " + Application.version;
    }
}
