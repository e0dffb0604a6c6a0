/*
 * Alternates message boards between two locators. Display clears whatever sits at the current
 * slot, instantiates the model whose type matches, fills it with the text and fires that slot's
 * animator trigger. It then flips to the other slot, so each message replaces the one from two
 * calls earlier while the previous message stays. Reset destroys both boards.
 */
using System.Collections.Generic;
using UnityEngine;

public class Billboard : MonoBehaviour
{
    [System.Serializable]
    public class BillboardCustom
    {
        public BillboardWidget model;
        public ECardType type = ECardType.NONE;
    }

    public List<BillboardCustom> models = new List<BillboardCustom>();
    public Animator controller;

    public Transform locator1;
    public Transform locator2;
    /// <summary>
    /// Index 0 means locator1 and 1 means locator2; starting at 1 puts the first message under
    /// locator2 with the "Show" trigger.
    /// </summary>
    private int _currentLocator = 1;
    private GameObject[] _objets = new GameObject[2];
    
    public void Display(string a_msg, ECardType a_type)
    {
        if (_objets[_currentLocator] != null)
        {
            DestroyImmediate(_objets[_currentLocator].gameObject);
            _objets[_currentLocator] = null;
        }

        if (!string.IsNullOrEmpty(a_msg))
        {
            BillboardCustom custom = null;
            // If several entries share the type, the last one wins. With no match or an empty
            // message nothing is created, but the trigger and the slot flip still happen.
            foreach (var v in models)
            {
                if (v.type == a_type)
                {
                    custom = v;
                }
            }

            if (custom != null)
            {
                Transform locator = _currentLocator == 0 ? locator1 : locator2;
                
                GameObject model = Instantiate(custom.model.gameObject);
                model.transform.SetParent(locator);
                model.transform.localPosition = Vector3.zero;
                model.transform.localScale = Vector3.one;
                model.transform.localRotation = Quaternion.identity;

                BillboardWidget widget = model.GetComponent<BillboardWidget>();
                widget.Fill(a_msg);

                _objets[_currentLocator] = model;
            }
            
            
        }

        if (_currentLocator == 0)
        {
            controller.SetTrigger("Show 2");
        }
        else
        {
            controller.SetTrigger("Show");
        }
        _currentLocator = (_currentLocator + 1) % 2;
    }

    public void Reset()
    {
        foreach (var v in _objets)
        {
            if (v != null)
            {
                DestroyImmediate(v);
            }
        }

        _objets = new GameObject[2];
    }
}
