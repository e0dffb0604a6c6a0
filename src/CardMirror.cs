using UnityEngine;

public class CardMirror : ACardDefSpecial
{
    public override void Play()
    {
        base.Play();
    }
}
