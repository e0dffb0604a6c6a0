// Stand-in for Unity's immediate-mode GUILayout: records what is drawn (shown) and takes the host's presses and typing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUILayout
    {
        /// <summary>What the last OnGUI pass drew, one line per control.</summary>
        public static List<string> shown = new List<string>();

        static readonly List<string> _presses = new List<string>();
        static readonly Dictionary<string, string> _typed = new Dictionary<string, string>();
        static string _lastLabel;

        /// <summary>The next Button(a_label) returns true once.</summary>
        public static void Press(string a_label) => _presses.Add(a_label.Trim());

        /// <summary>The next text field drawn with that label returns a_text.</summary>
        public static void Type(string a_label, string a_text) => _typed[Key(a_label)] = a_text;

        public static void Space(float a_pixels) => _lastLabel = null;

        public static void Label(string a_text)
        {
            shown.Add(a_text);
            _lastLabel = a_text;
        }

        public static bool Button(string a_text)
        {
            shown.Add("[" + a_text + "]");
            _lastLabel = null;
            return _presses.Remove(a_text.Trim());
        }

        /// <summary>Drawn on the line of the label just before it, if any.</summary>
        public static string TextField(string a_text)
        {
            string key = Key(_lastLabel ?? "");
            if (_typed.TryGetValue(key, out string typed))
            {
                _typed.Remove(key);
                a_text = typed;
            }
            if (_lastLabel != null)
            {
                shown[shown.Count - 1] = _lastLabel + a_text;
            }
            else
            {
                shown.Add(a_text);
            }
            _lastLabel = null;
            return a_text;
        }

        static string Key(string a_label) => a_label.Trim().TrimEnd(':').Trim();

        internal static void Reset()
        {
            shown.Clear();
            _presses.Clear();
            _typed.Clear();
            _lastLabel = null;
        }
    }
}
