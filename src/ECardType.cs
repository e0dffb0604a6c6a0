/// <summary>
/// Nine card categories, including NONE and special attack and defence kinds.
/// </summary>
public enum ECardType
{
    ATK, COMBO, DEF, CDI, COUNTRY, NONE, SPECIAL, ATK_SPECIAL, DEF_SPECIAL
}
