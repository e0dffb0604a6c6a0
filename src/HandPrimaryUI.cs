/*
 * Draws the active hand's player panel from the player and the selection state held by the AHandUI
 * base: country count, epidemy marker, name and life points.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HandPrimaryUI : AHandUI {
    public DropZone     dropzone;
    public TextMeshPro  playerNameText;
    public TextMeshPro  playerLifePointText;
    public TextMeshPro  playerCountryCount;
    public GameObject   countryCountGameObject;
    public GameObject   hillFeedback;
    public GameObject   selectTarget;

    public Color        normalColor = Color.white;
    public Color        selectedColor = Color.red;
    public Color        selectableColor = Color.black;

    protected override void Refresh() {
        // Only a SELECTABLE panel accepts drops and shows its target marker.
        dropzone.isDroppable = _state == EPlayerState.SELECTABLE;

        playerCountryCount.text = player.GetCountries().Count.ToString();
        // The country counter is hidden while the player has no countries.
        countryCountGameObject.SetActive(player.GetCountries().Count > 0);
        hillFeedback.SetActive(player.epidemy.isEffective);

        playerNameText.text = player.name;
        playerLifePointText.text = player.lifePoint.ToString();
        selectTarget.gameObject.SetActive(_state == EPlayerState.SELECTABLE);

        // The name colour follows the state; a state outside these three keeps the colour it had.
        if (_state == EPlayerState.SELECTED) {
            playerNameText.color = selectedColor;
        } else if (_state == EPlayerState.SELECTABLE) {
            playerNameText.color = selectableColor;
        } else if (_state == EPlayerState.NOT_SELECTABLE) {
            playerNameText.color = normalColor;
        }
    }
}
