/*
 * Runs the defense step: Show resets cards and game elements, then fills the hand through the base
 * screen with defense cards, plus attack cards when canDefWithAtk is positive, and subscribes to
 * board changes. The counter shows the current attack minus the dropped defense, floored at zero.
 * OnFinished plays special defense cards, records every dropped card, unsubscribes and resets
 * before hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class ScreenSelectCardsDef : ScreenSelectCards
{
    public RealButton3D buttonLeft;
    public RealButton3D buttonRight;
    public TextMeshPro counter;

    public static List<ScreenSelectCardsDef> list = new List<ScreenSelectCardsDef>();

    void Awake()
    {
        list.Add(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    public override void Show (onFinished a_onFinishedDelegate, Player a_player, ECardType[] a_type)
	{

        GameUI.Instance.ResetCards();
        GameUI.Instance.ResetGameElements();

        // The allowed types are chosen here from canDefWithAtk, replacing the passed a_type.
        var cards = new ECardType[] { ECardType.DEF, ECardType.DEF_SPECIAL };
        if (a_player.canDefWithAtk > 0)
            cards = new ECardType[] { ECardType.DEF, ECardType.DEF_SPECIAL, ECardType.ATK };

        base.Show(a_onFinishedDelegate, a_player, cards);

        // Sets the buttons and counter for the board as it stands; the listener added below keeps
        // them current.
        OnBoardChange();

        GameUI.Instance.billboard.Display(LocalizationManager.Localize("IG_DEF_BILLBOARD"), ECardType.DEF);
        GameUI.Instance.dropZone.Activate(LocalizationManager.Localize("IG_DEF_DROPZONE"));
        GameUI.Instance.dropZone.onBoardChanged.AddListener(OnBoardChange);
        GameUI.Instance.hand.RefreshCards();
    }

    public void OnBoardChange()
    {
        buttonLeft.gameObject.SetActive(GameUI.Instance.dropZone.cards.Count == 0);
        buttonRight.gameObject.SetActive(GameUI.Instance.dropZone.cards.Count > 0);

        var lAtk = new AtkFinal();
        
        foreach (CardUI _card in GameUI.Instance.dropZone._cards)
        {
            lAtk.defGlobal.Add(_card.card);
        }

        // Example: an attack worth 12 against defense worth 5 shows 7; defense worth 15 shows 0
        // rather than -3.
        var score = Game.context.currentAtk.atkValue - lAtk.defValue;

        counter.text = (score >= 0 ? score : 0 ).ToString();
    }

    public override void OnFinished ()
	{

        // Overrides rather than calls the base OnFinished, so each dropped card is added only
        // once, after any special defense card has played.
        foreach (CardUI _card in GameUI.Instance.dropZone._cards)
        {
            if (_card.card is ACardDefSpecial)
            {
                (_card.card as ACardDefSpecial).Play();
            }
            _callback.cards.Add(_card.card);
        }
        
        GameUI.Instance.dropZone.onBoardChanged.RemoveListener(OnBoardChange);

        GameUI.Instance.ResetCards();
        GameUI.Instance.ResetGameElements();

        Hide();
    }
}
