/*
 * Asset-level event that keeps a list of GameEventListener with no duplicates and, when raised,
 * calls OnEventRaised on each one.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameEvent : ScriptableObject
{
    private List<GameEventListener> listeners = new List<GameEventListener>();
    
    public void Raise() {
        // Walks backward so a listener that unregisters itself during its call does not make the
        // loop skip another.
        for (var i = listeners.Count - 1; i >= 0; i--)
        {
            listeners[i].OnEventRaised();
        }
    }
    
    public void RegisterListener(GameEventListener a_listener) {
        if (!listeners.Contains(a_listener))
        {
            listeners.Add(a_listener);
        }
    }
    
    public void UnregisterListener(GameEventListener a_listener) {
        if (listeners.Contains(a_listener))
        {
            listeners.Remove(a_listener);
        }
    }
}
