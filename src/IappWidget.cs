/*
 * Handles in-app purchase restore callbacks. The restored product's id selects one or more shared
 * boolean flags, which are set to true. Each flag is stored under two PlayerPrefs keys: the flag
 * asset's name, and the matching PacksController id constant. It then raises onPackChanged or
 * onModeChanged so listeners refresh, and saves PlayerPrefs once at the end. The same id-to-flag
 * mapping appears in PackMarketController.OnRestoreComplete.
 */
using UnityEngine;
using UnityEngine.Purchasing;
public class IappWidget : IAPListener
{
    public BoolReference isPack1Enabled;
    public BoolReference isPack2Enabled;
    public BoolReference isPack3Enabled;
    public BoolReference isModeDomination;

    public GameEvent onPackChanged;
    public GameEvent onModeChanged;
    void Awake()
    {
    }

    /// <summary>
    /// A null product or definition logs and returns before saving. An id matching no case skips
    /// the switch and only reaches PlayerPrefs.Save.
    /// </summary>
    public void OnRestoreComplete(Product a_product)
    {
        Debug.Log("Restore complete for : " + a_product);

        if (a_product == null) { Debug.Log("Restored product is null"); return; }

        if (a_product.definition == null) { Debug.Log("Restored product (" + a_product + ") definition is null"); return; }

        switch (a_product.definition.id)
        {
            // Unlocks all three packs at once. The PACK_ALL_ID key is not written, but
            // PacksController.Refresh still shows its full view when all three individual keys
            // read true.
            case "pack.all":
                {
                    isPack1Enabled.Variable.Value = true;
                    isPack2Enabled.Variable.Value = true;
                    isPack3Enabled.Variable.Value = true;

                    PlayerPrefs.SetString(isPack1Enabled.Variable.name, isPack1Enabled.Variable.Value.ToString());
                    PlayerPrefs.SetString(isPack2Enabled.Variable.name, isPack2Enabled.Variable.Value.ToString());
                    PlayerPrefs.SetString(isPack3Enabled.Variable.name, isPack3Enabled.Variable.Value.ToString());

                    PlayerPrefs.SetString(PacksController.PACK_NORMAL_ID, true.ToString());
                    PlayerPrefs.SetString(PacksController.PACK_CARDS_ID, true.ToString());
                    PlayerPrefs.SetString(PacksController.PACK_COUNTRY_ID, true.ToString());

                    PlayerPrefs.SetString(PacksController.PACK_NORMAL_ID, true.ToString());

                    onPackChanged.Raise();
                    break;
                }
            case "pack.normal":
                {
                    isPack1Enabled.Variable.Value = true;

                    PlayerPrefs.SetString(isPack1Enabled.Variable.name, isPack1Enabled.Variable.Value.ToString());
                    PlayerPrefs.SetString(PacksController.PACK_NORMAL_ID, true.ToString());

                    onPackChanged.Raise();
                    break;
                }
            case "pack.cards":
                {
                    isPack2Enabled.Variable.Value = true;

                    PlayerPrefs.SetString(isPack2Enabled.Variable.name, isPack2Enabled.Variable.Value.ToString());
                    PlayerPrefs.SetString(PacksController.PACK_CARDS_ID, true.ToString());
                    onPackChanged.Raise();
                    break;
                }
            case "pack.country":
                {
                    isPack3Enabled.Variable.Value = true;

                    PlayerPrefs.SetString(isPack3Enabled.Variable.name, isPack3Enabled.Variable.Value.ToString());
                    PlayerPrefs.SetString(PacksController.PACK_COUNTRY_ID, true.ToString());
                    onPackChanged.Raise();
                    break;
                }
            // The "mode.survivor" product drives the domination flag; MODE_DOMINATION_ID holds
            // that same id string.
            case "mode.survivor":
                {
                    isModeDomination.Variable.Value = true;

                    PlayerPrefs.SetString(isModeDomination.Variable.name, isModeDomination.Variable.Value.ToString());
                    PlayerPrefs.SetString(PacksController.MODE_DOMINATION_ID, true.ToString());
                    onModeChanged.Raise();
                    break;
                }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only logs the failure; no flag or PlayerPrefs value changes.
    /// </summary>
    public void OnRestoreFailed(Product a_product, PurchaseFailureReason a_failureReason)
    {
        Debug.LogWarning("Failed to buy or restore " + a_product.metadata.localizedTitle + "(" + a_product.definition.id + ") - " + a_failureReason.ToString());
    }
}
