/*
 * Announces a player's turn: after the base show it resets the cards, blanks the billboard with no
 * card type, and writes the player's name into the localized turn text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenPlayerTurn : ScreenChoices
{

    public Text body;

    public void Show(AScreenSimple<ChoiceCallback>.onFinished a_onFinishedDelegate, Player a_player)
    {
        base.Show(a_onFinishedDelegate);
        GameUI.Instance.ResetCards();
        GameUI.Instance.billboard.Display(string.Empty, ECardType.NONE);
        body.text = string.Format(LocalizationManager.Localize("IG_SCREEN_PLAYER_TURN"), a_player.name);
    }
}
