/*
 * Deals country effects from a shuffled copy of the serialized list. CreateDeck copies data and
 * shuffles it; DrawFirstCountry removes and returns the first entry, rebuilds the deck when it is
 * empty, and returns null with an error log if data is empty too.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 618

public class Countries : MonoBehaviour
{
    [SerializeField]
    private List<ACountry> data = new List<ACountry>();

    private List<ACountry> _currentDeck = null;

    public List<ACountry> currentDeck {
        get { return _currentDeck; }
    } 
    
    public void CreateDeck()
    {
        this._currentDeck = new List<ACountry>();

        foreach (ACountry country in this.data)
        {
            this._currentDeck.Add(country);
        }

        this._currentDeck = Countries.ShuffleCountries(this._currentDeck);
    }

    public ACountry DrawFirstCountry()
    {
        ACountry res = null;

        // _currentDeck starts null, so CreateDeck must run before the first draw.
        if (this._currentDeck.Count == 0)
        {
            this.CreateDeck();
        }

        if (this._currentDeck.Count != 0)
        {
            res = this._currentDeck[0];
            this._currentDeck.Remove(res);
        }
        else
        {
            Debug.LogError("There is no country in the deck !");
        }

        return res;
    }

    public static List<ACountry> ShuffleCountries(List<ACountry> a_data)
    {
        int size = a_data.Count;

        // Fisher–Yates in place: each slot swaps with a random slot from itself to the end, as
        // integer Range excludes size.
        for (int index = 0; index < size - 1; ++index)
        {
            int randomIndex = Random.Range(index, size);
            ACountry tmpCountry = a_data[index];
            a_data[index] = a_data[randomIndex];
            a_data[randomIndex] = tmpCountry;
        }

        return a_data;
    }

}
