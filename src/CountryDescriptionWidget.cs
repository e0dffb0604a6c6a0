/*
 * Shows a country's icon and its localized name and description in three UI elements, set through
 * Fill.
 */
using UnityEngine.UI;
using UnityEngine;


public class CountryDescriptionWidget : MonoBehaviour
{
	public Image        countryIcon;
	public Text         countryName;
	public Text         countryDescription;

	ACountry            _country = null;

	public void Fill(ACountry a_country)
	{
		_country = a_country;
		Refresh();
	}

	/// <summary>
	/// Requires Fill to have stored a country first.
	/// </summary>
	void Refresh()
	{
		this.countryIcon.sprite = this._country.icon;
		this.countryName.text   = LocalizationManager.Localize(this._country.name);
		this.countryDescription.text = LocalizationManager.Localize(this._country.desc);
	}
}
