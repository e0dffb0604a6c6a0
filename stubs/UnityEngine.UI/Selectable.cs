// Stand-in for Unity UI's controls: Selectable, Button, Slider, InputField, Dropdown, ScrollRect.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// These controls only hold their values, and no pointer or keyboard input reaches them, so a
    /// Button's onClick runs only when it is invoked directly.
    /// </summary>
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool _interactable = true;
        public bool interactable { get { return _interactable; } set { _interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return _onClick; } set { _onClick = value; } }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float _value;
        /// <summary>
        /// In this stub the value is always clamped to 0–1, there is no minValue or maxValue, and
        /// no event fires. Unity's Slider clamps to its own range and invokes onValueChanged when
        /// the value changes.
        /// </summary>
        public float value { get { return _value; } set { _value = Math.Clamp(value, 0f, 1f); } }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string _text = "";
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();
        public string text { get { return _text; } set { _text = value ?? ""; } }
        public SubmitEvent onEndEdit { get { return _onEndEdit; } set { _onEndEdit = value; } }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string _text;
            [SerializeField] private Sprite _image;
            public OptionData() { }
            public OptionData(string a_text) { _text = a_text; }
            public OptionData(string a_text, Sprite a_image) { _text = a_text; _image = a_image; }
            public string text { get { return _text; } set { _text = value; } }
            public Sprite image { get { return _image; } set { _image = value; } }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private List<OptionData> _options = new List<OptionData>();
        [SerializeField] private int _value;
        [SerializeField] private DropdownEvent _onValueChanged = new DropdownEvent();
        public List<OptionData> options { get { return _options; } set { _options = value; } }
        public DropdownEvent onValueChanged { get { return _onValueChanged; } set { _onValueChanged = value; } }

        /// <summary>Setting a different value (clamped to the options) invokes onValueChanged.</summary>
        public int value
        {
            get { return _value; }
            set
            {
                int v = Math.Clamp(value, 0, Math.Max(0, _options.Count - 1));
                if (v == _value)
                {
                    return;
                }
                _value = v;
                _onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
