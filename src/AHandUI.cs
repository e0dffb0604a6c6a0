/*
 * Shows one player as a clickable hand entry. Fill binds the player, names the object after them
 * and resets the state to NOT_SELECTABLE. SetState stores a state and calls the virtual Refresh,
 * which subclasses override to redraw. OnClick notifies the optional onClick listener, then opens
 * the player display screen filled with that player.
 */
using System;
using UnityEngine;

public class AHandUI : MonoBehaviour
{
    public enum EPlayerState
    {
        SELECTABLE,
        SELECTED,
        NOT_SELECTABLE
    }

    internal Action<Player> onClick;
    
    protected Player _player;
    protected EPlayerState _state;

    public Player player
    {
        get { return _player; }
    }

    public void SetState(EPlayerState a_state)
    {
        _state = a_state;
        Refresh();
    }

    protected virtual void Refresh()
    {
        
    }

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(player);
        }
        MenuController.Instance.GetScreen<PlayerDisplayController>().Fill(_player);
        MenuController.Instance.GoToPlayerDisplay();
    }

    public void Fill(Player a_player)
    {
        _player = a_player;
        gameObject.name = _player.name;
        SetState(EPlayerState.NOT_SELECTABLE);
    }
}
