/*
 * Shows a single-choice target picker for the attack screen. Open stores the selectable players
 * and enables the panel, and OnEnable then fills one button per player. Clicking toggles a button
 * so that at most one stays pressed, the validate button is enabled only while a target is chosen,
 * and OnValidate passes that target to the attack screen before closing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SelectTargetAtk : MonoBehaviour
{
    [SerializeField] private SelectTargetButton[] selectButtons = null;
    [SerializeField] private Button validateButton = null;
    [SerializeField] private Text txt = null;
    [SerializeField] private string key = "";

    [HideInInspector] public ScreenSelectTargetAtk screen = null;

    private ScreenSelectCardsAtk previousScreen = null;
    private Player target = null;
    private SelectTargetButton prevButtonSelected = null;
    /// <summary>
    /// Static, so every instance shares it; Open replaces it before the panel is enabled.
    /// </summary>
    public static List<Player> listPlayerSelectable = new List<Player>();


    private void Awake()
    {
        previousScreen = FindObjectOfType<ScreenSelectCardsAtk>();
    }

    private void OnEnable()
    {
        this.Refresh();
    }

    private void Update()
    {
    }

    /// <summary>
    /// There must be at least as many buttons as selectable players, since the i-th player is given
    /// to the i-th button.
    /// </summary>
    public void Refresh()
    {
        int i = 0;

        foreach (SelectTargetButton button in selectButtons)
        {
            button.gameObject.SetActive(false);
        }

        foreach (Player pl in listPlayerSelectable)
        {
            selectButtons[i].Initialize(pl);
            i++;
        }

        if (target == null)
        {
            this.validateButton.interactable = false;
        }

    }

    public void Open(ScreenSelectCardsAtk screenSimple, List<Player> players)
    {
        listPlayerSelectable = players;
        gameObject.SetActive(true);
        txt.text = LocalizationManager.Localize(key);
        // The placeholder is filled with 1 because exactly one target is picked here.
        txt.text = txt.text.Replace("{0}", "1");
        previousScreen = screenSimple;
    }

    public void OnValidate()
    {
        if (previousScreen != null)
        {
            previousScreen.TargetSelected(target);
        }
        this.Close();
    }

    public void Close()
    {
        target = null;

        foreach (SelectTargetButton button in selectButtons)
        {
            button.isPressed = false;
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clicking the pressed button again clears the target, and clicking another button moves the
    /// choice and releases the earlier one. Example: press A, then B, and A is released while
    /// target becomes B's player.
    /// </summary>
    public void OnTargetSelected(SelectTargetButton current)
    {
        current.isPressed = !current.isPressed;
        if (prevButtonSelected != null)
        {
            if (!current.isPressed && current == prevButtonSelected)
            {
                target = null;
            }
            else
            {
                target = current.Player;
                if(current != prevButtonSelected)
                {

                    prevButtonSelected.isPressed = false;
                }
                prevButtonSelected = current;
            }
        }
        else
        {
            target = current.Player;
            prevButtonSelected = current;
        }

        if (target == null)
        {
            this.validateButton.interactable = false;
        }
        else
        {
            this.validateButton.interactable = true;
        }
    }


}
