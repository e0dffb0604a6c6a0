/*
 * Choice screen that, after the base show, puts the player's name into the localized dead-player
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenPlayerIsDead : ScreenChoices
{

    public Text body;

    public void Show(AScreenSimple<ChoiceCallback>.onFinished a_onFinishedDelegate, Player a_player)
    {
        base.Show(a_onFinishedDelegate);

        body.text = string.Format(LocalizationManager.Localize("IG_SCREEN_PLAYER_DEAD"), a_player.name);
    }
}
