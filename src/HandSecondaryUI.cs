/*
 * Draws a compact panel for one player from the player and the selection state held by the AHandUI
 * base. It adds sleep, drinking and card-count indicators to the country, epidemy, name and
 * life-point fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class HandSecondaryUI : AHandUI {
    public DropZone     dropzone;
    public TextMeshPro  playerNameText;
    public TextMeshPro  playerLifePointText;
    public TextMeshPro  playerCardsCountText;
    public TextMeshPro  playerCountryCount;
    public GameObject   countryCountGameObject;
    public GameObject   sleepingFeedback;
    public GameObject   hillFeedback;
    public Sprite       drinkingIcon;
    public Sprite       notDrinkingIcon;
    public SpriteRenderer       isDrinkingSpriteRenderer;
    public GameObject   selectTarget;

    public Color        normalColor = Color.white;
    public Color        selectedColor = Color.red;
    public Color        selectableColor = Color.black;

    protected override void Refresh() {
        // Drops are accepted, and the target marker is shown, only while the state is SELECTABLE.
        dropzone.isDroppable = _state == EPlayerState.SELECTABLE;

        playerCountryCount.text = player.GetCountries().Count.ToString();
        // The country counter is hidden while the count is zero.
        countryCountGameObject.SetActive(player.GetCountries().Count > 0);
        sleepingFeedback.SetActive(player.sleep.isEffective);
        hillFeedback.SetActive(player.epidemy.isEffective);
        // Picks the drinking or not-drinking sprite from player.isDrinking.
        isDrinkingSpriteRenderer.sprite = (player.isDrinking) ? drinkingIcon : notDrinkingIcon;

        playerNameText.text = player.name;
        playerLifePointText.text = player.lifePoint.ToString();
        playerCardsCountText.text = player.GetCards<ACard>().Count.ToString();
        selectTarget.gameObject.SetActive(_state == EPlayerState.SELECTABLE);

        // A state other than these three leaves the name colour unchanged.
        if (_state == EPlayerState.SELECTED) {
            playerNameText.color = selectedColor;
        } else if (_state == EPlayerState.SELECTABLE) {
            playerNameText.color = selectableColor;
        } else if (_state == EPlayerState.NOT_SELECTABLE) {
            playerNameText.color = normalColor;
        }
    }
}
