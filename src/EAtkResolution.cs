/// <summary>
/// Two values, DRINK and LOSE_LIFE, for resolving an attack.
/// </summary>
public enum EAtkResolution
{
    DRINK, LOSE_LIFE
}
