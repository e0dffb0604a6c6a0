/*
 * Fills a player detail screen from a Player: name, card and life counts, life bar fill, status
 * icons, epidemic turns left and a list of country chips. The chips are rebuilt from countryModel
 * on each Fill. OnBack closes the screen through MenuController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDisplayController : AScreenController {
	public Text nameText;
	public Text cardCountText;
	public Text lifeCountText;
	public Image lifeCountImage;
	public GameObject specialGameObject;
	public GameObject hillGameObject;
	public Text hillText;
	public GameObject sleepGameObject;
	public GameObject countryGameObject;
	public Text countryCountText;
	public CountryDescriptionWidget countryModel;
	public Transform countryParent;
    Player _player;

	#region Public Methods

	public void Fill(Player a_player) {
        _player = a_player;

        // A null player is stored, but the widgets keep whatever the previous Fill showed.
        if (_player == null) return;

		nameText.text = _player.name;
		cardCountText.text = _player.GetCards<ACard>().Count.ToString ();
		lifeCountText.text = _player.lifePoint.ToString ();
		lifeCountImage.fillAmount = _player.lifePercent;
		specialGameObject.SetActive (_player.sleep.isEffective || _player.epidemy.isEffective);
		hillGameObject.SetActive (_player.epidemy.isEffective);
		// For example, totalTurn 3 and currentTurn 1 put 2 into the {0} placeholder of the
		// localized text.
		int turnsLeft = _player.epidemy.totalTurn - _player.epidemy.currentTurn;
		hillText.text = string.Format (ValueReplacer.Compute (LocalizationManager.Localize ("IG_SCREEN_PLAYER_INFO_HILL")), turnsLeft);
		sleepGameObject.SetActive (_player.sleep.isEffective);
		countryGameObject.gameObject.SetActive (_player.GetCountries ().Count > 0);
		countryCountText.text = _player.GetCountries ().Count.ToString ();
		// Old chips are destroyed immediately, from the last child to the first, so the new chips
		// are not mixed with pending destroys.
		for (int i = countryParent.childCount - 1; i >= 0; i--) {
			DestroyImmediate (countryParent.GetChild (i).gameObject);
		}
		foreach (ACountry country in _player.GetCountries ()) {
			GameObject chip = Instantiate (countryModel.gameObject);
			chip.transform.SetParent (countryParent, false);
			chip.GetComponent<CountryDescriptionWidget> ().Fill (country);
		}
	}

	public void OnBack() {
		MenuController.Instance.HideCurrent ();
	}

	#endregion
}
