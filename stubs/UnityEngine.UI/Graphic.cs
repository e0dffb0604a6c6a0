// Stand-in for Unity UI's Graphic, Text and Image: what they hold, nothing drawn.
using System;

namespace UnityEngine.UI
{
    /// <summary>
    /// These classes only store color, text, sprite and fill amount, and nothing is drawn or marked
    /// for redraw.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = new Color(1, 1, 1, 1);
        public Color color { get { return _color; } set { _color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1;
        public Sprite sprite { get { return _sprite; } set { _sprite = value; } }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Math.Clamp(value, 0f, 1f); } }
    }
}
