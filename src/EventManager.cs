/*
 * Keeps one shared table from each ETrigger to a list of parameterless callbacks. Register creates
 * a trigger's list on first use, Trigger calls its listeners in registration order, and OnDestroy
 * empties everything; every method works through Instance, so all callers share the same table.
 */
using System;
using System.Collections.Generic;

public class EventManager : InstanceManager<EventManager>
{
    private Dictionary<ETrigger, List<Action>> _triggers = new Dictionary<ETrigger, List<Action>>();

    protected override string instanceName => "EventManager";

    protected override void Init() {}

    public void OnDestroy()
    {
        foreach (var key in _triggers.Keys)
        {
            _triggers[key].Clear();
        }

        _triggers.Clear();
    }

    public void Register(ETrigger a_eventName, Action a_listener)
    {
        if (!Instance._triggers.ContainsKey(a_eventName))
        {
            Instance._triggers[a_eventName] = new List<Action>();
        }

        Instance._triggers[a_eventName].Add(a_listener);
    }

    public void Unregister(ETrigger a_eventName, Action a_listener)
    {
        if (Instance._triggers.ContainsKey(a_eventName))
        {
            // List.Remove takes out only the first matching delegate, so a listener registered
            // twice stays registered once.
            Instance._triggers[a_eventName].Remove(a_listener);
        }
    }

    public void Trigger(ETrigger a_eventName)
    {
        // Only Trigger checks for a missing instance; it then does nothing.
        if (Instance == null) return;
        
        if (Instance._triggers.ContainsKey(a_eventName))
        {
            foreach (var listener in Instance._triggers[a_eventName])
            {
                listener.Invoke();
            }
        }
    }
}
