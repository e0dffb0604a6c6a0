/*
 * Builds a recap under the locator: old entries are destroyed, repeated non-steal lines are
 * filtered out, then each line with a message is cloned from stealModel, with the stolen card's
 * sprite, or from basicModel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ScreenRecap : ScreenChoices
{
    //References
    public Transform locator;
    public GameObject basicModel;
    public GameObject stealModel;

    public void Show(AScreenSimple<ChoiceCallback>.onFinished a_onFinishedDelegate, List<Context.SpecialHistory> a_lines)
    {
        base.Show(a_onFinishedDelegate);

        for (int i = locator.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(locator.GetChild(i).gameObject);
        }

        List<Context.SpecialHistory> lLines = new List<Context.SpecialHistory>();

        foreach (Context.SpecialHistory line in a_lines)
        {

            // A non-steal line is dropped when a kept line has the same message and target, so of
            // two equal lines only the first shows; steal lines skip this test and all show.
            if (! (line is Context.SpecialHistorySteal) && lLines.Find(x => x.msg.CompareTo(line.msg) == 0 && x.target == line.target) != null) continue;

            lLines.Add(line);

        }

        foreach (Context.SpecialHistory line in lLines)
        {
            // Lines with a null or empty message stay in the filtered list but draw nothing.
            if (! String.IsNullOrEmpty(line.msg))
            {
                if (line is Context.SpecialHistorySteal)
                {
                    GameObject stealBody = Instantiate(stealModel, locator, false);
                    stealBody.GetComponentInChildren<Image>().sprite = (line as Context.SpecialHistorySteal).cardStealImage;
                    stealBody.GetComponentInChildren<Text>().text = line.msg;
                    continue;
                }
                    

                GameObject body = Instantiate(basicModel, locator, false);
                body.GetComponentInChildren<Text>().text = line.msg;
            }
        }
    }
}
