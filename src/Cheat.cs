/*
 * A MonoBehaviour whose only method, Start, is empty, so it adds no behavior.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    void Start()
    {
        
    }
}
