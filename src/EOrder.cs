/// <summary>
/// Sort groups of the hand, in the order they are laid out.
/// </summary>
public enum EOrder
{
    BASIC, COMBO, DEF, ATK_SPECIAL, DEF_SPECIAL, SPECIAl
}
