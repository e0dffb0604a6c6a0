using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen where the current player drops the cards held over maxCardPerPlayer onto the drop zone.
/// </summary>
public class ScreenDiscardCard : AScreenSimple<CardsDiscared>
{
    public Button3D buttonFinish = null;

    private int _countToDiscard;

    public override void Show(onFinished a_onFinishedDelegate)
    {
        base.Show(a_onFinishedDelegate);

        GameUI.Instance.ResetCards();
        GameUI.Instance.ResetGameElements();

        Player player = Game.context.currentPlayer;
        _countToDiscard = player.GetCards<ACard>().Count - Game.Instance.maxCardPerPlayer.Value;

        // Any card may go, even a special card that could not be played now; ResetCards lifts
        // the forced drag again.
        GameUI.Instance.cardsManager.forceDrag = true;
        GameUI.Instance.dropZone.isDroppable = true;
        // Cards are laid side by side, never combined.
        GameUI.Instance.dropZone.isSelective = false;
        // An empty type list makes every card of the hand draggable.
        GameUI.Instance.hand.Fill(player, new List<ECardType>());

        GameUI.Instance.billboard.Display(LocalizationManager.Localize("IG_DISCARD_BILLBOARD"), ECardType.NONE);
        // The localized string is expected to hold a {0} slot for the number of cards to drop.
        GameUI.Instance.dropZone.Activate(string.Format(LocalizationManager.Localize("IG_DISCARD_DROPZONE"), _countToDiscard));
        GameUI.Instance.dropZone.onBoardChanged.AddListener(OnBoardChanged);
        OnBoardChanged();
    }

    /// <summary>
    /// Finish is offered only while exactly the extra cards lie on the drop zone.
    /// </summary>
    private void OnBoardChanged()
    {
        buttonFinish.gameObject.SetActive(GameUI.Instance.dropZone._cards.Count == _countToDiscard);
    }

    /// <summary>
    /// The dropped cards are reported first, so the game discards them; hiding then hands over an
    /// empty callback, which moves on to the next player.
    /// </summary>
    public void OnFinished()
    {
        foreach (CardUI card in GameUI.Instance.dropZone._cards)
        {
            _callback.cards.Add(card.card);
        }

        GameUI.Instance.dropZone.onBoardChanged.RemoveListener(OnBoardChanged);
        _onFinishedDelegate(_callback);

        GameUI.Instance.ResetCards();
        GameUI.Instance.ResetGameElements();

        _callback = new CardsDiscared();
        Hide();
    }
}
