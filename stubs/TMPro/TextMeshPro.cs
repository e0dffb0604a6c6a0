// Stand-in for TextMeshPro's 3D text component: what it holds, nothing drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = new Color(1, 1, 1, 1);
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public Color color { get { return _color; } set { _color = value; } }
    }
}
