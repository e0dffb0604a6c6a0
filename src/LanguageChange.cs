/*
 * Turns the dropdown's selected index into a language code, shows that option's image as the flag
 * and switches the language.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Dropdown))]
public class LanguageChange : MonoBehaviour {
	private static string[] acceptedKeys = new string[] { "fr", "en", "es", "de" };
	[SerializeField] private Image flag;
	int value;
	Dropdown dropdown;


	void Start()
	{
		dropdown = GetComponent<Dropdown>();
	}

	public void OnValueChange()
	{
		value = dropdown.value;
		flag.sprite = dropdown.options[value].image;
		// Dropdown option i must match acceptedKeys[i], in the order fr, en, es, de.
		LocalizationManager.SetLanguage(acceptedKeys[value]);
	}

	void Update () {
	}
}
