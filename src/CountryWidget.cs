/*
 * A MonoBehaviour whose Start and Update methods are both empty, so it adds no behavior.
 */
using UnityEngine;

public class CountryWidget : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
