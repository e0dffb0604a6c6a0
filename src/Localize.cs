/*
 * Shows the translation of key in a Text and/or a TextMeshPro on the same object. It retranslates
 * when the component wakes, when it is enabled and whenever LocalizationManager raises
 * updateLocalization, and it unsubscribes on destroy.
 */
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Localize : MonoBehaviour
{
	Text _component;
	public Text component
	{
		get
		{
			// The component is cached once it is found; when none exists, every read calls
			// GetComponent again.
			if (_component == null)
			{
				_component = GetComponent<Text>();
			}
			return _component;
		}
	}

	TextMeshPro _component3D;
	public TextMeshPro component3D
	{
		get
		{
			if (_component3D == null)
			{
				_component3D = GetComponent<TextMeshPro>();
			}
			return _component3D;
		}
	}

	public string key = string.Empty;

	void Awake()
	{
		LocalizationManager.updateLocalization += Translate;
		Translate();
	}

	void OnDestroy()
	{
		LocalizationManager.updateLocalization -= Translate;
	}

	void OnEnable()
	{
		Translate();
	}

	public void Translate()
	{
		if (component == null && component3D == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(key))
		{
			return;
		}

		// Regex.Unescape turns escape sequences written in the CSV text, such as \n, into real
		// characters before value replacement.
		string loca = Regex.Unescape(LocalizationManager.Localize(key));
		loca = ValueReplacer.Compute(loca);
		if (!string.IsNullOrEmpty(loca))
		{
			SetText(loca);
		}
		else
		{
			SetText(key);
		}
	}

	void SetText(string a_value)
	{
		if (component != null)
			component.text = a_value;
		if (component3D != null)
			component3D.text = a_value;
	}
}
