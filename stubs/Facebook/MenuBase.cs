// Stand-in for the Facebook SDK example's MenuBase: a menu drawn with GUILayout that shows the last response.
using UnityEngine;

namespace Facebook.Unity.Example
{
    /// <summary>
    /// Each OnGUI clears GUILayout.shown, draws the subclass's controls and then adds the last
    /// result as a label, so shown holds a single pass.
    /// </summary>
    public abstract class MenuBase : MonoBehaviour
    {
        string _lastResponse = string.Empty;

        protected abstract void GetGui();

        protected void OnGUI()
        {
            GUILayout.shown.Clear();
            GetGui();
            if (_lastResponse.Length > 0)
            {
                GUILayout.Label("Last response: " + _lastResponse);
            }
        }

        protected bool Button(string a_label) => GUILayout.Button(a_label);

        protected void LabelAndTextField(string a_label, ref string a_text)
        {
            GUILayout.Label(a_label);
            a_text = GUILayout.TextField(a_text);
        }

        protected void HandleResult(IResult a_result)
        {
            if (a_result == null)
            {
                _lastResponse = "Null response";
            }
            else if (!string.IsNullOrEmpty(a_result.Error))
            {
                _lastResponse = "Error: " + a_result.Error;
            }
            else if (a_result.Cancelled)
            {
                _lastResponse = "Cancelled: " + a_result.RawResult;
            }
            else
            {
                _lastResponse = "Success: " + a_result.RawResult;
            }
            Debug.Log(_lastResponse);
        }
    }
}
