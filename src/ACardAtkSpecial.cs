/*
 * Base for special attack cards: always solo, sorted in the special attack group and typed
 * ATK_SPECIAL. Its name and description keys come from the inspector fields cardName and cardDesc.
 */
using UnityEngine;

public abstract class ACardAtkSpecial : ACardAtk
{
    public AudioPlayer player;

    public override bool isSolo
    {
        get { return true; }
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

    protected override int order
    {
        get { return (int)EOrder.ATK_SPECIAL; }
    }

    public override ECardType type
    {
        get { return ECardType.ATK_SPECIAL; }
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

}
