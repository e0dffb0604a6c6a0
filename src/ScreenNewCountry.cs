/*
 * Lists countries on screen: stores the given action in the callback, empties the locator, then
 * clones the model widget once for each country and fills each clone with that country.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ScreenNewCountry : AScreenSimple<DelegateCallback>
{
    public CountryDescriptionWidget model;
    public Transform locator;

    public void Show(onFinished a_onFinishedDelegate, Action a_action, List<ACountry> a_countries)
    {
        base.Show(a_onFinishedDelegate);
        _callback.action = a_action;

        // Walks backward because DestroyImmediate removes each child at once, which would shift
        // the indexes that follow it.
        for (int i = locator.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(locator.GetChild(i).gameObject);
        }

        foreach (ACountry country in a_countries)
        {
            GameObject go = Instantiate(model.gameObject);
            go.transform.SetParent(locator, false);
            CountryDescriptionWidget script = go.GetComponent<CountryDescriptionWidget>();

            script.Fill(country);

        }


    }
}
