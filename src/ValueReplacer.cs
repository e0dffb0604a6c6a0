/*
 * Replaces placeholder tokens in a text with values from the current game context: attacker and
 * target names, the attack value, and the current player's name, epidemy and sleep details. Null
 * or empty input becomes an empty string. A token whose source object is null stays in the text as
 * written.
 */
using UnityEngine.Assertions;

public class ValueReplacer
{

    public static string Compute(string a_string)
    {
        string result = a_string;

        if (string.IsNullOrEmpty(result))
        {
            result = string.Empty;
        }

        // Only the attacker and target are checked for null, so Game.context.currentAtk itself
        // must be set.
        if (Game.context.currentAtk.attacker != null)
        {
            result = result.Replace("atk.attacker", Game.context.currentAtk.attacker.name);
        }

        if (Game.context.currentAtk.target != null)
        {
            result = result.Replace("atk.target", Game.context.currentAtk.target.name);
        }

        // The absolute value is used, so a value of -3 appears as 3.
        result = result.Replace("atk.value", System.Math.Abs(Game.context.currentAtk.value).ToString());

        if (Game.context.currentPlayer != null)
        {
            result = result.Replace("currentPlayer.name", Game.context.currentPlayer.name);

            if (Game.context.currentPlayer.epidemy.source != null)
            {
                result = result.Replace("currentPlayer.epidemy.source", Game.context.currentPlayer.epidemy.source.name);
            }

            result = result.Replace("currentPlayer.epidemy.currentTurn", Game.context.currentPlayer.epidemy.currentTurn.ToString());
            result = result.Replace("currentPlayer.epidemy.totalTurn", Game.context.currentPlayer.epidemy.totalTurn.ToString());
            result = result.Replace("currentPlayer.epidemy.currrentDrink", Game.context.currentPlayer.epidemy.value.ToString());

            if (Game.context.currentPlayer.sleep.source != null)
            {
                result = result.Replace("currentPlayer.sleep.source", Game.context.currentPlayer.sleep.source.name);
            }
        }

        return result;
    }

}
