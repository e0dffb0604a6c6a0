using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Abstract card
/// </summary>
public abstract class ACardAtk : ACard {
    /// <summary>
    /// Every attack card reports the attack type unless a subclass overrides it.
    /// </summary>
    public override ECardType type { get { return ECardType.ATK; } }
}
