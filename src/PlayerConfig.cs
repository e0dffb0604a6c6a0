/// <summary>
/// A player as set on the home screen, before the game makes a Player of it.
/// </summary>
public class PlayerConfig
{
    public string name;
    public bool isDrinking;

    public PlayerConfig(string a_name, bool a_isDrinking)
    {
        name = a_name;
        isDrinking = a_isDrinking;
    }
}
