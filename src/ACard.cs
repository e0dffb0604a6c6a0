/*
 * Base component for cards. It localizes the name and description from abstract keys and fills
 * "card.value" in the description with the card's value. It also decides which card types may
 * combine with it and orders cards for sorting. Subclasses supply type, sort order, solo flag,
 * value and upgrade state. The default Play just invokes the finish callback at once.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Abstract card
/// </summary>
public abstract class ACard : MonoBehaviour, IComparable<ACard>
{
    public  string name{
        get { return LocalizationManager.Localize(_name); }
    }

    protected abstract string _name { get; }

    /// <summary>
    /// The description is localized and then passed through Compute, so a subclass that overrides
    /// Compute controls how placeholders are filled.
    /// </summary>
    public string description
    {
        get { return Compute(LocalizationManager.Localize(_description)); }
    }

    protected abstract string _description { get; }

    [SerializeField]
    private Sprite _image;

    public Sprite image
    {
        get { return _image; }
    }

    internal Player owner = null;

    public abstract ECardType type { get; }
    public abstract bool isSolo { get; }
    protected abstract int order { get; }

    public void Destroy()
    {
    }

    /**
	 * Combinaison
	 **/
    public virtual System.Type[] typeCombined
    {
        get { return new System.Type[] { }; }
    }

    public virtual bool canBeCardBase { get { return true; } }

    /// <summary>
    /// Looks for an exact runtime type match in typeCombined, so subclasses of a listed type do not
    /// match. The default empty array means nothing combines.
    /// </summary>
    public bool CanBeConbined(ACard a_card)
    {
        var res = false;
        for (int i = 0; i < typeCombined.Length; ++i)
        {
            if (typeCombined[i] == a_card.GetType())
            {
                res = true;
            }
        }
        return res;
    }

    /// <summary>
    /// Sorts by order group first. Basic attack, combo and basic defense cards are then sorted by
    /// value, then by localized name, and finally by instance id so distinct cards get a definite
    /// order. For example, basic attacks worth 2 and 3 sort the 2 first.
    /// </summary>
    public int CompareTo(ACard x)
    {
        if (x.order > this.order)
            return -1;
        if (x.order < this.order)
            return 1;

        // core cards (basic attack, combo, basic defense) are sorted by value
        if (this.order == (int)EOrder.BASIC || this.order == (int)EOrder.COMBO || this.order == (int)EOrder.DEF)
        {
            if (this.value != x.value)
                return this.value.CompareTo(x.value);
        }

        // if order it's the same we sort by name
        if (name.CompareTo(x.name) != 0)
            return name.CompareTo(x.name);

        return GetInstanceID().CompareTo(x.GetInstanceID());
    }

    public virtual void UpdateCard()
    {
    }

    public virtual void Play(System.Action a_onFinishedCallback, List<Player> a_targets)
    {
        a_onFinishedCallback();
    }

    public virtual int value
    {
        get { return 0; }
    }

    public virtual bool isUpgraded
    {
        get { return false; }
    }

    /// <summary>
    /// With value 4, an upgraded card shows "&lt;#00C121FF&gt;4&lt;/color&gt;" in green and a plain
    /// card shows "4". string.Empty + value turns the int into text.
    /// </summary>
    public virtual string Compute(string a_string)
    {
        return a_string.Replace("card.value", isUpgraded ? "<#00C121FF>" + value + "</color>" : string.Empty + value);
    }
}
