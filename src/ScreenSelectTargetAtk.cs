/*
 * Target-choice variant of the attack step: it neither fills the hand nor toggles buttons, but
 * keeps the counter on the board's attack value and marks which hands can take the target. The
 * target is set by dropping the target widget on a hand or through targetSelected; OnFinished then
 * records the cards as AtkCombo entries, plays special cards or a rank sound, unsubscribes from
 * the board and hides.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class ScreenSelectTargetAtk : AScreenSimple<AtkSelected>
{
    public TextMeshPro counter;
    public AudioPlayer atkRank1;
    public AudioPlayer atkRank2;
    public AudioPlayer atkRank3;
    /// <summary>
    /// True only while the target widget is being dragged; hands can become selectable only then.
    /// </summary>
    private bool _isDrag = false;
    public UnityEvent onActivateTargetFeedback = new UnityEvent();

    private List<Player> otherPlayersList = new List<Player>();

    public override void Show(AScreenSimple<AtkSelected>.onFinished a_onFinishedDelegate)
    {
        base.Show(a_onFinishedDelegate);

        otherPlayersList = Game.context.GetOtherPlayers(Game.context.currentPlayer);


        GameUI.Instance.billboard.Display(LocalizationManager.Localize("IG_ATK_BILLBOARD"), ECardType.ATK);
        GameUI.Instance.dropZone.Activate(LocalizationManager.Localize("IG_ATK_DROPZONE"));
        // Paired with the RemoveListener in OnFinished; the direct call sets the counter for the
        // board as it stands.
        GameUI.Instance.dropZone.onBoardChanged.AddListener(OnBoardChange);
        OnBoardChange();
        GameUI.Instance.hand.RefreshCards();
    }

    public void OnTargetSelectorDrag(Draggable a_drag)
    {
        _isDrag = true;
        RefreshPlayerHand();
    }

    public void OnTargetSelected(Draggable a_drag)
    {
        _isDrag = false;

        if (a_drag.drop != null)
        {
            HandSecondaryUI ui = a_drag.drop.GetComponent<HandSecondaryUI>();

            // A drop on anything without HandSecondaryUI logs an error and keeps the previous
            // target.
            if(ui == null)
            {
                Debug.LogError("Target placed on a wrong element (Not a hand player)");
                return;
            }

            _callback.target = ui.player;
            RefreshPlayerHand();
        }
    }

    /// <summary>
    /// Only sets the target and refreshes the hands; unlike TargetSelected on the card screen, it
    /// does not finish the step.
    /// </summary>
    public void targetSelected(Player player)
    {
        _callback.target = player;
        RefreshPlayerHand();
    }

	public void OnTargetDeselected (Draggable a_drag)
	{
        _isDrag = false;
        _callback.target = null;
        RefreshPlayerHand();
    }

    public void OnBoardChange()
    {
        var lAtk = new AtkFinal();
        foreach (CardUI _card in GameUI.Instance.dropZone._cards)
        {
            AtkCombo combo = new AtkCombo();
            combo.cardBase = _card.card;
            if (_card.linkedCardAfter != null)
            {

                combo.cardCombo = _card.linkedCardAfter.card;

            }
            lAtk.atkGlobal.Add(combo);
        }
        
        // A negative attack value blanks the counter.
        counter.text = (lAtk.atkValue >= 0) ? lAtk.atkValue.ToString() : string.Empty;
        RefreshPlayerHand();
    }

    private void RefreshPlayerHand()
    {
        foreach (HandSecondaryUI hand in GameUI.Instance.hands.hands)
        {
            RefreshHand(hand);
        }

        RefreshHand(GameUI.Instance.hand.hand);
    }

    private void RefreshHand(AHandUI a_hand)
    {
        // Runs first, so the current player's own hand is never selected or selectable, even if it
        // is the stored target.
        if (a_hand.player == Game.context.currentPlayer)
        {
            a_hand.SetState(AHandUI.EPlayerState.NOT_SELECTABLE);
            return;
        }
        
        if (_callback.target == a_hand.player)
        {
            a_hand.SetState(AHandUI.EPlayerState.SELECTED);
            return;
        }
  
        // Drinking opponents qualify at any value; non-drinking ones only once atkValue reaches
        // maxDrinkForNonDrinkingPlayer.
        if (_isDrag && (a_hand.player.isDrinking || (!a_hand.player.isDrinking && atk.atkValue >= Game.Instance.maxDrinkForNonDrinkingPlayer.Value) ) )
        {
             
            a_hand.SetState(AHandUI.EPlayerState.SELECTABLE);
        }
        else
        {
            a_hand.SetState(AHandUI.EPlayerState.NOT_SELECTABLE);
        }
    }

    /// <summary>
    /// Rebuilt on every read from the cards on the board; their sounds play only in OnFinished.
    /// </summary>
    private AtkFinal atk
    {
        get
        {
            var lAtk = new AtkFinal();
            foreach (CardUI _card in GameUI.Instance.dropZone._cards)
            {
                AtkCombo combo = new AtkCombo();
                combo.cardBase = _card.card;
                if (_card.linkedCardAfter != null)
                {
                    combo.cardCombo = _card.linkedCardAfter.card;
                }

                lAtk.atkGlobal.Add(combo);

            }
            return lAtk;
        }

    }

	public void OnFinished ()
	{
        // Cards on the board without a target fire the feedback event and keep the screen open; an
        // empty board finishes with no target.
        if (_callback.target == null && GameUI.Instance.dropZone._cards.Count > 0)
        {
            onActivateTargetFeedback.Invoke();
            return;
        }

        var atkSpecial = false;
        foreach (CardUI _card in GameUI.Instance.dropZone._cards)
        {
            AtkCombo combo = new AtkCombo();
            combo.cardBase = _card.card;
            if (_card.linkedCardAfter != null)
            {
                 
                // The as cast leaves cardCombo null when the linked card is not a CardCombo.
                combo.cardCombo = _card.linkedCardAfter.card as CardCombo;

            }
            // Any special attack card plays its effect and suppresses the rank sound below.
            if (_card.card is ACardAtkSpecial)
            {
                (_card.card as ACardAtkSpecial).Play();
                atkSpecial = true;
            }
            _callback.cards.Add(combo);

        }

        if (!atkSpecial)
        {
            // Above 0 and below 11 plays atkRank1, above 10 and below 21 atkRank2, above 20
            // atkRank3; a total of 25 plays atkRank3, and 0 plays nothing.
            if(atk.atkValue > 0 && atk.atkValue < 11)
            {
                atkRank1.Play();
            }
            else if (atk.atkValue > 10 && atk.atkValue < 21)
            {
                atkRank2.Play();
            }
            else if (atk.atkValue > 20)
            {
                atkRank3.Play();
            }

        }

        // Drops the board listener added in Show before hiding.
        GameUI.Instance.dropZone.onBoardChanged.RemoveListener(OnBoardChange);
        Hide();
	}

}
