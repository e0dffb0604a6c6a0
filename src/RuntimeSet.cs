using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list kept as an asset, which objects join and leave while the game runs.
/// </summary>
public abstract class RuntimeSet<T> : ScriptableObject
{
    public List<T> Items = new List<T>();

    /// <summary>
    /// An item already in the set is not added twice.
    /// </summary>
    public void Add(T a_item)
    {
        if (!Items.Contains(a_item))
        {
            Items.Add(a_item);
        }
    }

    public void Remove(T a_item)
    {
        Items.Remove(a_item);
    }
}
