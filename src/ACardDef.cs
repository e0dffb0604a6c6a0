using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Abstract card
/// </summary>
public abstract class ACardDef : ACard {

    /// <summary>
    /// Every defence card reports the defence type unless a subclass overrides it.
    /// </summary>
    public override ECardType type { get { return ECardType.DEF; } }
}
