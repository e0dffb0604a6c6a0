/*
 * Pack selection screen. Awake copies three pack flags from PlayerPrefs into shared variables,
 * using keys named after the variable assets. Refresh reads the separate product-id keys and
 * activates at most one of five views that fits the unlocked combination. The animators receive
 * the highest pack number whose shared flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PacksController : AScreenController
{
    /// <summary>
    /// These product ids also serve as the PlayerPrefs keys that the purchase handlers write as
    /// "True".
    /// </summary>
    public const string PACK_NORMAL_ID = "pack.normal";
    public const string PACK_COUNTRY_ID = "pack.country";
    public const string PACK_CARDS_ID = "pack.cards";
    public const string PACK_ALL_ID = "pack.all";
    public const string MODE_DOMINATION_ID = "mode.survivor";

    public GameObject gameObject123;
    public GameObject gameObject12;
    public GameObject gameObject1;
    public GameObject gameObject0;
    public GameObject gameObject02;

    public BoolReference isPack1Enabled;
    public BoolReference isPack2Enabled;
    public BoolReference isPack3Enabled;

    public List<Animator> controllers = new List<Animator>();

    void Awake()
    {
        bool isPack1Enabled_ = false;
        // TryParse leaves false when the key is missing or unparsable; the same holds for the two
        // flags below.
        bool.TryParse(PlayerPrefs.GetString(isPack1Enabled.Variable.name, false.ToString()), out isPack1Enabled_);
        isPack1Enabled.Variable.Value = isPack1Enabled_;

        bool isPack2Enabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(isPack2Enabled.Variable.name, false.ToString()), out isPack2Enabled_);
        isPack2Enabled.Variable.Value = isPack2Enabled_;

        bool isPack3Enabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(isPack3Enabled.Variable.name, false.ToString()), out isPack3Enabled_);
        isPack3Enabled.Variable.Value = isPack3Enabled_;

        Refresh();
    }


    public override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    public void Refresh()
    {
        bool isPack1Enabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(PACK_NORMAL_ID, false.ToString()), out isPack1Enabled_);

        bool isPack2Enabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(PACK_CARDS_ID, false.ToString()), out isPack2Enabled_);

        bool isPack3Enabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(PACK_COUNTRY_ID, false.ToString()), out isPack3Enabled_);

        bool isPackAllEnabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(PACK_ALL_ID, false.ToString()), out isPackAllEnabled_);


        // && binds before ||. Normal plus cards shows gameObject12, and all three keys or the
        // all-packs key shows gameObject123. Combinations listed in none of the five conditions,
        // such as country alone, show no view.
        gameObject0.SetActive(!isPack1Enabled_ && !isPack2Enabled_ && !isPack3Enabled_ && !isPackAllEnabled_);
        gameObject02.SetActive(!isPack1Enabled_ && isPack2Enabled_ && !isPack3Enabled_ && !isPackAllEnabled_);
        gameObject1.SetActive(isPack1Enabled_ && !isPack3Enabled_ && !isPack2Enabled_ && !isPackAllEnabled_);
        gameObject12.SetActive(isPack1Enabled_ && !isPack3Enabled_ && isPack2Enabled_ && !isPackAllEnabled_);
        gameObject123.SetActive(isPack1Enabled_ && isPack3Enabled_ && isPack2Enabled_ || isPackAllEnabled_);

        // Passes null because OnPackChanged ignores its argument.
        OnPackChanged(null);
    }

    /// <summary>
    /// Reads the shared variables rather than the PlayerPrefs keys used by Refresh. Priority runs
    /// pack3 → 3, pack2 → 2, pack1 → 1, otherwise 0, so packs 1 and 2 give 2. Inactive animators
    /// are skipped.
    /// </summary>
    public void OnPackChanged(PackWidget a_pack)
    {
        foreach (var item in controllers)
        {
            if (item.isActiveAndEnabled)
            {
                if (isPack3Enabled.Value)
                {
                    item.SetInteger("Value", 3);
                }
                else if (isPack2Enabled.Value)
                {
                    item.SetInteger("Value", 2);
                }
                else if (isPack1Enabled.Value)
                {
                    item.SetInteger("Value", 1);
                }
                else
                {
                    item.SetInteger("Value", 0);
                }

                item.SetTrigger("Trigger");
            }
        }
    }
}
