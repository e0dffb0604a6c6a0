/// <summary>
/// The defender's choices; each value is the index of its button on the defence screen.
/// </summary>
public enum EDef
{
    PLAY, DRINK, LOSE_LIFE
}
