using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the attack to its target, whose buttons choose by EDef index: play defence cards, drink
/// or lose a life.
/// </summary>
public class ScreenAtkDisplayDef : ScreenChoices
{
    public Text body;
    public GameObject buttonDrink;

    /// <summary>
    /// A target who does not drink is not offered the drink choice.
    /// </summary>
    public override void Show(onFinished a_onFinishedDelegate)
    {
        base.Show(a_onFinishedDelegate);

        Player target = Game.context.currentAtk.target;
        // The localized string is expected to hold {0} for the target's name and {1} for the attack.
        body.text = string.Format(LocalizationManager.Localize("IG_SCREEN_ATK_DISPLAY_DEF"), target.name, Game.context.currentAtk.atkValue);
        buttonDrink.SetActive(target.isDrinking);
    }
}
