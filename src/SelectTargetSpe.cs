/*
 * Shows a multi-choice target picker for special cards, which needs a set number of players before
 * it can validate. Open records the selectable players and the required count, OnEnable fills the
 * buttons, and each click adds or removes a player, keeping picks in click order in
 * prevButtonSelected and target. When a click goes past the required count the oldest pick is
 * dropped, except for CardNeedle, where the second pick is replaced and the first pick has to be a
 * player whose epidemy is effective. OnValidate passes the list to the special-card screen.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class SelectTargetSpe : MonoBehaviour
{
    [SerializeField] private SelectTargetButton[] selectButtons = null;
    [SerializeField] private Button validateButton = null;
    [SerializeField] private Text txt = null;
    [SerializeField] private string key = "";

    [HideInInspector] public ScreenSelectTargetAtk screen = null;

    private ScreenSelectCardsSpecial previousScreen = null;
    private List<Player> target = new List<Player>();
    private List<SelectTargetButton> prevButtonSelected = new List<SelectTargetButton>();

    /// <summary>
    /// Static and shared by every instance; Open replaces it.
    /// </summary>
    public static List<Player> listPlayerSelectable = new List<Player>();

    private bool isNeedle { get; set; }
    private bool isSomeoneSafe { get; set; }

    private int numTargetRequiered { get; set; }

    private bool isSomeoneInfected { get; set; }


    private void Awake()
    {
        previousScreen = FindObjectOfType<ScreenSelectCardsSpecial>();
    }

    private void OnEnable()
    {
        this.Refresh();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Starts a new empty target list each time the panel is enabled, since Close sets target to
    /// null.
    /// </summary>
    public void Refresh()
    {
        this.target = new List<Player>();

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

        if (target.Count < numTargetRequiered)
        {
            this.validateButton.interactable = false;
        }

    }

    /// <summary>
    /// Scans the candidates' epidemy state and checks whether the card in the first drop-zone slot
    /// is CardNeedle, then fills the text placeholder with the required count.
    /// </summary>
    public void Open(ScreenSelectCardsSpecial screenSimple, int nbTargets, List<Player> potentialTarget)
    {
        prevButtonSelected.Clear();
        
        foreach(Player player in potentialTarget)
        {
            if (!player.epidemy.isEffective)
            {
                this.isSomeoneSafe = true;
            }

            if (player.epidemy.isEffective)
            {
                this.isSomeoneInfected = true;
            }
        }

        this.isNeedle = GameUI.Instance.dropZone._cards[0].card is CardNeedle;

        listPlayerSelectable = potentialTarget;
        numTargetRequiered = nbTargets;
        gameObject.SetActive(true);
        txt.text = LocalizationManager.Localize(key);
        txt.text = txt.text.Replace("{0}", numTargetRequiered.ToString());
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
    /// Example with two targets needed and no needle card: picking A, B and then C brings the count
    /// to 3, so A, the oldest pick, is released and B and C remain. With a needle card the same
    /// clicks release B and keep A and C.
    /// </summary>
    public void OnTargetSelected(SelectTargetButton current)
    {
        current.isPressed = !current.isPressed;
        if (prevButtonSelected != null)
        {
            // Unpressing a selected button removes its player from both lists.
            if (!current.isPressed && prevButtonSelected.Contains(current))
            {
                target.Remove(current.Player);
                prevButtonSelected.Remove(current);
            }
            else
            {
                Debug.Log(this.isNeedle + " " + 
                    (prevButtonSelected.Count == 0 || prevButtonSelected[0] == null) + " " +
                    !(current.Player.epidemy.isEffective));
                if (this.isNeedle)
                {
                    // This check applies only to the first pick of a needle card.
                    if (prevButtonSelected.Count == 0 || prevButtonSelected[0] == null)
                    {
                       if (!current.Player.epidemy.isEffective)
                        {
                            // A rejected click is undone by releasing the button again, and the
                            // return skips the validate-button update.
                            current.isPressed = false;
                            return;
                        }
                    } 
                }

                target.Add(current.Player);
                if(target.Count > numTargetRequiered)
                {
                    if (this.isNeedle)
                    {
                        prevButtonSelected[1].isPressed = false;
                        target.Remove(prevButtonSelected[1].Player);
                        prevButtonSelected.Remove(prevButtonSelected[1]);
                    }
                    else
                    {
                        prevButtonSelected[0].isPressed = false;
                        target.Remove(prevButtonSelected[0].Player);
                        prevButtonSelected.Remove(prevButtonSelected[0]);
                    }
                   
                }
                prevButtonSelected.Add(current);
            }
        }
        else
        {
            target.Add(current.Player);
            prevButtonSelected.Add(current);
        }

        // Validation becomes possible exactly when the count reaches the requirement; the trimming
        // above keeps it from going past.
        if (target.Count < numTargetRequiered)
        {
            this.validateButton.interactable = false;
        }
        else
        {
            this.validateButton.interactable = true;
        }
    }


}
