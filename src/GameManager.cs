/*
 * Holds the scene's Game reference under the instance name "GameManager". Init does nothing.
 */
using UnityEngine;

public class GameManager : InstanceManager<GameManager>
{
    public Game game = null;

    protected override string instanceName
    {
        get { return "GameManager"; }
    }

    protected override void Init()
    {
    }
}
