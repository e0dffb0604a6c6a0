/*
 * Base for special defense cards: always solo, sorted in the special defense group and typed
 * DEF_SPECIAL. Its name and description keys come from the inspector fields cardName and cardDesc.
 */
using UnityEngine;

public abstract class ACardDefSpecial : ACardDef
{
    public AudioPlayer player;

    public override ECardType type
    {
        get { return ECardType.DEF_SPECIAL; }
    }

    public string cardName = string.Empty;
    protected override string _name
    {
        get { return cardName; }
    }

    public string cardDesc = string.Empty;
    protected override string _description
    {
        get { return cardDesc; }
    }

    public override bool isSolo
    {
        get { return true; }
    }

    /// <summary>
    /// An overload beside ACard.Play(callback, targets); it only plays the optional sound and calls
    /// no callback.
    /// </summary>
    public virtual void Play()
    {
        if (player != null)
            player.Play(false);
    }

    protected override int order
    {
        get { return (int)EOrder.DEF_SPECIAL; }
    }
}
