/*
 * Defense special card that plays its sound and then marks the current attack as water.
 */
using UnityEngine;
public class CardChemist : ACardDefSpecial
{
    public override void Play()
    {
        base.Play();
        Game.context.currentAtk.isWater = true;
    }
}
