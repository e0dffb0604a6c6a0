/*
 * Purchase screen for a single product. Fill maps a numeric pack id to a store product id,
 * localization keys and a set of pack icons, and configures the IAPButton. A loader shows while a
 * purchase runs. On success the same unlock handler used for restores sets the shared flags,
 * writes PlayerPrefs and raises the change events; the screen then closes after the frame ends.
 * Failures log and hide the loader. The ids here run 0 to 4 and do not match
 * PackDetailController's -1 to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PackMarketController : AScreenController
{
    public GameObject loader;

    public BoolReference isPack1Enabled;
    public BoolReference isPack2Enabled;
    public BoolReference isPack3Enabled;
    public BoolReference isModeDomination;

    public GameEvent onPackChanged;
    public GameEvent onModeChanged;

    private int _packId;
    /// <summary>
    /// 0 is all packs, 1 normal, 2 cards, 3 country and 4 survivor. Any other id gives an empty
    /// prefix, so the keys become just "TITLE" and "DESC".
    /// </summary>
    private string _baseKey
    {
        get
        {
            switch (_packId)
            {
                case 0:
                    return "MENU_PACK_ALL_";
                case 1:
                    return "MENU_PACK_NORMAL_";
                case 2:
                    return "MENU_PACK_CARDS_";
                case 3:
                    return "MENU_PACK_COUNTRY_";
                case 4:
                    return "MENU_MODE_SURVIVOR_";
            }

            return string.Empty;
        }
    }
    /// <summary>
    /// Same numbering as _baseKey; an unknown id yields an empty product id.
    /// </summary>
    private string _id
    {
        get
        {
            switch (_packId)
            {
                case 0:
                    return "pack.all";
                case 1:
                    return "pack.normal";
                case 2:
                    return "pack.cards";
                case 3:
                    return "pack.country";
                case 4:
                    return "mode.survivor";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// For _packId 2 this gives "MENU_PACK_CARDS_TITLE".
    /// </summary>
    private string _titleKey
    {
        get { return _baseKey + "TITLE"; }
    }
    private string _descKey
    {
        get { return _baseKey + "DESC"; }
    }

    public Localize titleText;
    public Localize descText;
    public IAPButton inAppButton;

    public GameObject iconPackCards;
    public GameObject iconPackNormal;
    public GameObject iconPackCountry;


    public void Fill(int a_packId)
    {
        _packId = a_packId;

        // The button's product id comes from the same switch numbering as the text keys, so the
        // two always refer to the same product.
        inAppButton.productId = _id;
        titleText.key = _titleKey;
        titleText.Translate();
        descText.key = _descKey;
        descText.Translate();

        // Id 0 shows all three icons and a single pack shows only its own. Id 4 meets none of the
        // conditions and shows no icon.
        iconPackCards.SetActive(_packId == 0 || _packId == 2);
        iconPackNormal.SetActive(_packId == 0 || _packId == 1);
        iconPackCountry.SetActive(_packId == 0 || _packId == 3);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // Hidden on every show so a loader left from an earlier purchase does not remain visible.
        loader.SetActive(false);
    }

    public void OnPurchaseTry()
    {
        loader.SetActive(true);
    }
    /// <summary>
    /// Hides the loader, applies the unlock through the restore handler, then schedules the close.
    /// </summary>
    public void OnPurchaseCompleted(Product a_product)
    {
        loader.SetActive(false);
        OnRestoreComplete(a_product);
        StartCoroutine(WaitAndClose());
    }

    IEnumerator WaitAndClose()
    {
        // Waits for the end of the current frame before calling OnClose.
        yield return new WaitForEndOfFrame();
        OnClose();
    }

    /// <summary>
    /// A null product or definition logs and returns without saving. An unmatched id changes no
    /// flag but still reaches PlayerPrefs.Save.
    /// </summary>
    public void OnRestoreComplete(Product a_product)
    {
        Debug.Log("Restore or buy complete for : " + a_product);

        if (a_product == null) { Debug.Log("Restored or buy product is null"); return; }

        if (a_product.definition == null) { Debug.Log("Restored or buy product (" + a_product + ") definition is null"); return; }

        // All three packs are unlocked. PACK_ALL_ID is not written; PacksController.Refresh shows
        // its full view from the three individual keys.
        if (a_product.definition.id.CompareTo("pack.all") == 0)
        {
            isPack2Enabled.Variable.Value = true;
            isPack1Enabled.Variable.Value = true;
            isPack3Enabled.Variable.Value = true;

            PlayerPrefs.SetString(isPack1Enabled.Variable.name, isPack1Enabled.Variable.Value.ToString());
            PlayerPrefs.SetString(isPack2Enabled.Variable.name,isPack2Enabled.Variable.Value.ToString());
            PlayerPrefs.SetString(isPack3Enabled.Variable.name, isPack3Enabled.Variable.Value.ToString());

            PlayerPrefs.SetString(PacksController.PACK_NORMAL_ID, true.ToString());
            PlayerPrefs.SetString(PacksController.PACK_CARDS_ID, true.ToString());
            PlayerPrefs.SetString(PacksController.PACK_COUNTRY_ID, true.ToString());

            onPackChanged.Raise();
        }
        else if (a_product.definition.id.CompareTo("pack.normal") == 0)
        {
            isPack1Enabled.Variable.Value = true;

            PlayerPrefs.SetString(isPack1Enabled.Variable.name, isPack1Enabled.Variable.Value.ToString());

            PlayerPrefs.SetString(PacksController.PACK_NORMAL_ID, true.ToString());

            onPackChanged.Raise();
        }
        else if (a_product.definition.id.CompareTo("pack.cards") == 0)
        {
            isPack2Enabled.Variable.Value = true;

            PlayerPrefs.SetString(isPack2Enabled.Variable.name, isPack2Enabled.Variable.Value.ToString());

            PlayerPrefs.SetString(PacksController.PACK_CARDS_ID, true.ToString());
            onPackChanged.Raise();
        }
        else if (a_product.definition.id.CompareTo("pack.country") == 0)
        {
            isPack3Enabled.Variable.Value = true;

            PlayerPrefs.SetString(isPack3Enabled.Variable.name, isPack3Enabled.Variable.Value.ToString());
            PlayerPrefs.SetString(PacksController.PACK_COUNTRY_ID, true.ToString());
            onPackChanged.Raise();
        }
        else if (a_product.definition.id.CompareTo("mode.survivor") == 0)
        {
            isModeDomination.Variable.Value = true;

            PlayerPrefs.SetString(isModeDomination.Variable.name, isModeDomination.Variable.Value.ToString());
            PlayerPrefs.SetString(PacksController.MODE_DOMINATION_ID, true.ToString());
            onModeChanged.Raise();
        }
        // A single Save after whichever branch ran.
        PlayerPrefs.Save();
    }

    public void OnRestoreFailed(Product a_product, PurchaseFailureReason a_failureReason)
    {
        Debug.LogWarning("Failed to buy or restore " + a_product.metadata.localizedTitle + " (" + a_product.definition.id + ") - " + a_failureReason.ToString());
    }

    /// <summary>
    /// Logs through OnRestoreFailed and hides the loader so the screen can be used again.
    /// </summary>
    public void OnPurchaseFailed(Product a_product, PurchaseFailureReason a_failureReason)
    {
        OnRestoreFailed(a_product, a_failureReason);
        loader.SetActive(false);
    }
}
