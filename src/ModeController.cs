/*
 * Mode selection screen. Awake loads the saved mode flag from PlayerPrefs into a shared variable.
 * Each refresh shows one of two views, depending on whether the domination unlock key reads true.
 * It then pushes the flag to every active animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModeController : AScreenController
{
    public GameObject gameObject12;
    public GameObject gameObject1;

    public BoolReference isModeEnabled;

    public List<Animator> controllers = new List<Animator>();

    void Awake()
    {
        bool isModeEnabled_ = false;
        // TryParse leaves false for a missing or unparsable value. The key is the flag asset's
        // name, the same key the purchase handlers write.
        bool.TryParse(PlayerPrefs.GetString(isModeEnabled.Variable.name, false.ToString()), out isModeEnabled_);
        isModeEnabled.Variable.Value = isModeEnabled_;

        Refresh();
    }


    public override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    public void Refresh()
    {
        bool isPackAllEnabled_ = false;
        bool.TryParse(PlayerPrefs.GetString(PacksController.MODE_DOMINATION_ID, false.ToString()), out isPackAllEnabled_);


        // A missing key reads as false, which shows the locked view.
        gameObject1.SetActive(!isPackAllEnabled_);
        gameObject12.SetActive(isPackAllEnabled_);

        OnPackChanged(null);
    }

    public void OnPackChanged(PackWidget a_pack)
    {
        foreach (var item in controllers)
        {
            if (item.isActiveAndEnabled)
            {
                // Sends 2 when the mode is enabled and 1 otherwise, then fires the trigger.
                // Inactive animators are skipped and keep their old value.
                if (isModeEnabled.Value)
                {
                    item.SetInteger("Value", 2);
                }
                else
                {
                    item.SetInteger("Value", 1);
                }

                item.SetTrigger("Trigger");
            }
        }
    }
}
