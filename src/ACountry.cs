/*
 * Binds a player to a country effect and calls the subclass Apply with true on activation and
 * false on deactivation.
 */
using UnityEngine;

#pragma warning disable

[System.Serializable]
public abstract class ACountry : MonoBehaviour
{
    public string name = string.Empty;
    public string desc = string.Empty;
    public Sprite icon;

    protected Player _player = null;

    public void Activate(Player a_player)
    {
        this._player = a_player;
        this.Apply(true);
    }

    public void Deactivate()
    {
        // Apply runs before _player is cleared because subclasses read it.
        this.Apply(false);
        this._player = null;
    }

    protected abstract void Apply(bool a_isPositive);
}
