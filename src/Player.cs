/*
 * Tracks one player's life points, cards, owned countries and many integer modifier counters.
 * Countries added through AddCountry wait in a pending list. ConsumeNewCountries returns them and
 * moves them into the main list, so each new country is returned once. GetCountries sees both
 * lists. Init sets the life values before they are read. Nested Effect and Epidemy classes
 * describe a status effect tied to a source player.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour
{
    int _baseLifePoint;
    int _currentLifePoint;

    public string name = string.Empty;

    public int drawCardNormalModificator;
    public int drawCardSpecialModificator;
    public int comboModificator;
    public int combo2Modificator;
    public int combo3Modificator;
    public int atkModificator;
    public int atk2Modificator;
    public int atk3Modificator;
    public int defModificator;
    public int def1Modificator;
    public int def3Modificator;
    public int loseLifePointModificator;
    public int gainLifePointModificator;
    public int canAtkWithDef;
    public int canDefWithAtk;
    public int digCardModificator;

    public int sabotageModificator;
    public int tornadoModificator;
    public int meteorTargetModificator;
    public int epidemyNeedleModificator;
    public int epidemyGiveModificator;
    public int stealWithViewModificator;
    public int stealCardsModificator;
    public int blueCardModificator;
    public int atomicBombModificator;
    public int atomicBombCountModificator;
    public int sleepModificator;
    public int unicornModificator;
    public int powerModificator;

    /// <summary>
    /// Reports the larger of the starting and current totals, so healing above the start raises it.
    /// For example, a start of 10 and a current total of 12 gives 12, which keeps lifePercent at or
    /// below 1.
    /// </summary>
    public int baseLifePoint { get { return Mathf.Max(_baseLifePoint, _currentLifePoint); } }
    public int lifePoint { get { return _currentLifePoint; } }
    /// <summary>
    /// For example, 5 life out of a base of 10 gives 0.5. If both values are 0, the float division
    /// yields NaN rather than throwing.
    /// </summary>
    public float lifePercent { get { return (float)lifePoint / (float)baseLifePoint; } }
    /// <summary>
    /// Life is not clamped by RemoveLifePoint, so the current value can drop below zero and this
    /// still reads false.
    /// </summary>
    public bool isInLife { get { return _currentLifePoint > 0; } }

    public bool isDrinking = true;
    internal Effect sleep = new Effect();

    internal Epidemy epidemy = new Epidemy();

    List<ACard> _cards = new List<ACard>();
    List<ACountry> _newCountries = new List<ACountry>();
    List<ACountry> _countries = new List<ACountry>();

    public void Init(string a_name, int a_lifePoint, bool a_isDrinking)
    {
        name = a_name;
        isDrinking = a_isDrinking;

        _baseLifePoint = a_lifePoint;
        _currentLifePoint = _baseLifePoint;
    }

    public void AddCountry(ACountry a_country)
    {
        if (a_country == null)
        {
            Debug.LogError("Country is null !");
            return;
        }

        // The country is bound to this player as soon as it is added, even while it is still
        // pending.
        a_country.Activate(this);
        _newCountries.Add(a_country);
    }

    public List<ACountry> ConsumeNewCountries()
    {
        // Copies the pending list before it is cleared, so the returned list keeps its entries.
        var tmpList = new List<ACountry>();
        foreach (var c in _newCountries)
        {
            tmpList.Add(c);
        }
        _countries.AddRange(_newCountries);
        _newCountries.Clear();

        return tmpList;
    }

    public List<ACountry> GetCountries()
    {
        var tmpList = new List<ACountry>();
        tmpList.AddRange(_countries);
        tmpList.AddRange(_newCountries);
        return tmpList;
    }

    public void ResetCards()
    {
        // RemoveCard shrinks _cards inside the loop. Walking from the end keeps each remaining
        // index valid.
        for (int i = _cards.Count - 1; i >= 0; i--)
        {
            RemoveCard(_cards[i]);
        }
        _cards.Clear();
    }

    public void ResetCountries()
    {
        // GetCountries covers both the pending and the consumed lists, so every country is
        // deactivated before the lists are emptied.
        foreach (var c in GetCountries())
        {
            c.Deactivate();
        }
        _countries.Clear();
        _newCountries.Clear();
    }

    public void ResetLifePoint()
    {
        // Restores the starting value from Init, even if baseLifePoint had risen above it.
        _currentLifePoint = _baseLifePoint;
    }

    public void RemoveLifePoint(int a_count = 1)
    {
        _currentLifePoint -= a_count;
    }

    public void AddLifePoint(int a_count = 1)
    {
        _currentLifePoint += a_count;
    }

    public void AddCard(ACard a_card)
    {
        _cards.Add(a_card);
        // RemoveCard does not clear this owner reference.
        a_card.owner = this;
    }

    public bool RemoveCard(ACard a_card)
    {
        return _cards.Remove(a_card);
    }

    /// <summary>
    /// Matches by runtime type, so subclasses of T are included, in their original order.
    /// </summary>
    public List<T> GetCards<T>() where T : ACard
    {
        var list = new List<T>();
        foreach (var c in _cards)
        {
            if (c is T)
            {
                list.Add((T)c);
            }
        }
        return list;
    }


    public class Effect
    {
        public Player source;
        public Effect(Player a_source = null)
        {
            source = a_source;
        }

        /// <summary>
        /// Effective only while a source is set, so the default sleep instance starts out inactive.
        /// </summary>
        public virtual bool isEffective { get { return source != null; } }
    }

    public class Epidemy : Effect
    {
        public int totalTurn;
        public int currentTurn = 1;
        public int drinkGiven = 0;

        public Epidemy(Player a_source = null, int a_totalTurn = 0) : base(a_source)
        {
            source = a_source;
            totalTurn = a_totalTurn;
        }

        public override bool isEffective
        {
            get
            {
                // With a totalTurn of 3, the effect holds at currentTurn 1 and 2 and ends once
                // currentTurn reaches 3.
                return base.isEffective && totalTurn > 0 && currentTurn < totalTurn;
            }
        }

        /// <summary>
        /// For example, turn 2 with 3 drinks given yields 6.
        /// </summary>
        public int value { get { return currentTurn * drinkGiven; } }
    }

}
