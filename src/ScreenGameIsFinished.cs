using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End of the game: shows the winner. Its buttons choose 0 rematch, 1 quit, any other index home.
/// </summary>
public class ScreenGameIsFinished : ScreenChoices
{
    public Text body;
    public Text tieBreak;

    public void Show(onFinished a_onFinishedDelegate, Player a_winner, List<Player> a_playersLifePoint, List<Player> a_playersMostKiller)
    {
        base.Show(a_onFinishedDelegate);

        // The localized string is expected to hold a {0} slot for the winner's name.
        body.text = string.Format(LocalizationManager.Localize("IG_SCREEN_GAME_FINISHED"), a_winner.name);

        // A tie on lives is settled by the attacks taken, and a further tie at random.
        if (a_playersLifePoint.Count <= 1)
        {
            tieBreak.text = string.Empty;
        }
        else if (a_playersMostKiller.Count == 1)
        {
            tieBreak.text = LocalizationManager.Localize("IG_SCREEN_GAME_FINISHED_TIE_ATK");
        }
        else
        {
            tieBreak.text = LocalizationManager.Localize("IG_SCREEN_GAME_FINISHED_TIE_RANDOM");
        }
    }
}
