/*
 * Runs the phase in which a player plays special cards: it shows the power sliders, watches the
 * drop zone and creates one draggable target marker for each target the dropped card needs. A
 * change in the drop zone calls OnBoardChanged, which rebuilds the markers and the hand
 * highlights. Dragging a marker fills _potentialTargets from the card, and RefreshPlayerHand marks
 * each hand as selected, selectable or not selectable. OpenSelector either finishes directly or
 * opens the SelectTargetSpe picker, whose TargetSelected stores the chosen players and calls
 * OnFinished. OnFinished queues the card with its linked cards and plays it; each card's move to
 * the cemetery ends in OnAnimationFinished, which reports back once the queue is empty.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine;

public class ScreenSelectCardsSpecial : ScreenSelectCards
{
    public Transform locator = null;
    public Button3D buttonFinish = null;
    public Button3D buttonPlay = null;
    public ProgressBarWidget power3Slider = null;
    public ProgressBarWidget power4Slider = null;
    public IntReference maxPower = null;
    public GameEvent onContextChanged = null;
    public CardsQueued queue = null;

    private List<Player> targets = new List<Player>();
    private int numberofTargetNeeded;
    private List<TargetDraggableWidget> _draggable = new List<TargetDraggableWidget>();
    private List<Player> _potentialTargets = new List<Player>();
    [SerializeField] private SelectTargetSpe targetSelector = null;

    /// <summary>
    /// Each instance adds itself in Awake and removes itself in OnDestroy, so the list holds only
    /// instances not yet destroyed.
    /// </summary>
    public static List<ScreenSelectCardsSpecial> list = new List<ScreenSelectCardsSpecial>();
    public UnityEngine.Events.UnityEvent onActivateTargetFeedback = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// Set in Show and read by powerMaxValue; before the first Show it is null and no modifier is
    /// added.
    /// </summary>
    private Player _player = null;

    private void Awake()
    {
        list.Add(this);
    }

    private void OnDestroy()
    {
        list.Remove(this);
    }

    /// <summary>
    /// True when at least one card in the local hand is a special card that reports it can be
    /// played; an empty hand gives false.
    /// </summary>
    private bool canPlayCards
    {
        get
        {
            bool canPlay = false;

            foreach (CardUI card in GameUI.Instance.hand._cards)
            {
                if (card.card is ACardSpecial && (card.card as ACardSpecial).canBePlayed)
                {
                    canPlay = true;
                }
            }

            return canPlay;
        }
    }

    /// <summary>
    /// The limit is the shared maxPower value when extension cards are on, otherwise 10000, plus
    /// the player's modifier. Example: maxPower 3 with a modifier of 1 gives 4, so power4Slider is
    /// the one shown.
    /// </summary>
    private int powerMaxValue
    {
        get
        {
            int value = Game.Instance.extensionCards.Value ? maxPower.Value : 10000;

            if (_player != null)
            {
                value += _player.powerModificator;
            }

            return value;
        }
    }

    public override void Show(onFinished a_onFinishedDelegate, Player a_player, ECardType[] a_type)
    {
        base.Show(a_onFinishedDelegate, a_player, a_type);
        // Hide removes this listener again, so Show and Hide have to stay paired or OnBoardChanged
        // would run more than once per change.
        GameUI.Instance.dropZone.onBoardChanged.AddListener(OnBoardChanged);

        GameUI.Instance.billboard.Display(LocalizationManager.Localize("IG_SPECIAL_BILLBOARD"), ECardType.SPECIAL);
        GameUI.Instance.dropZone.Activate(LocalizationManager.Localize("IG_SPECIAL_DROPZONE"));

        // Has to be set before the slider lines below, since powerMaxValue reads it.
        _player = a_player;

        // Only the slider matching a limit of 3 or 4 is shown; any other limit hides both, and
        // CanPlayCost then counts the used power as 0.
        power3Slider.gameObject.SetActive(powerMaxValue == 3);
        power3Slider.Fill(3);
        power4Slider.gameObject.SetActive(powerMaxValue == 4);
        power4Slider.Fill(4);

        // Builds markers and button states for whatever is already in the drop zone before the
        // queue is emptied and listeners are told about the new context.
        this.OnBoardChanged();
        this.queue.Items.Clear();
        this.onContextChanged.Raise();

        GameUI.Instance.hand.RefreshCards();

        // Ends the phase at once when no special card in hand can be played.
        if (!this.canPlayCards)
        {
            this.OnFinished();
        }
    }

    /// <summary>
    /// Adds the cost to the used power on the visible slider. Example: limit 4, slider at 2 and
    /// cost 3 give 5, which is over 4, so the result is false.
    /// </summary>
    public bool CanPlayCost(int a_cost)
    {
        int value = 0;
        if (powerMaxValue == 3)
        {
            value = power3Slider.current;
        }
        else if (powerMaxValue == 4)
        {
            value = power4Slider.current;
        }

        return value + a_cost <= powerMaxValue;
    }

    public override void Hide()
    {
        power3Slider.Reset();
        power4Slider.Reset();
        GameUI.Instance.dropZone.onBoardChanged.RemoveListener(OnBoardChanged);
        base.Hide();
    }

    /*
     *  =============================================================================================
     *  Draggable Management
     *  =============================================================================================
     */

    public void OnTargetSelectorDrag(Draggable a_drag)
    {
        // Finds the index of the dragged marker and asks the card in the first drop-zone slot
        // which players that marker may target; marker order follows the card's targetNeeded order
        // set in OnBoardChanged.
        for (int i = 0; i < _draggable.Count; ++i)
        {
            if (_draggable[i] == a_drag)
            {
                _potentialTargets = (GameUI.Instance.dropZone._cards[0].card as ACardSpecial).targetsPotential(i);
            }
        }
        RefreshPlayerHand();
    }

    /// <summary>
    /// A drop is accepted only on a hand whose player is in _potentialTargets; otherwise the marker
    /// is reset. With no drop object the marker's target is left as it was, and in every case the
    /// highlight list is cleared afterwards.
    /// </summary>
    public void OnTargetSelected(Draggable a_drag)
    {
        if (a_drag.drop != null)
        {
            AHandUI hand = a_drag.drop.GetComponent<AHandUI>();
            if (hand == null || !_potentialTargets.Contains(hand.player))
            {
                Debug.LogError("Target placed on a wrong element (Not a hand player)");
                a_drag.Reset();
            }
            else
            {
                (a_drag as TargetDraggableWidget).target = hand.player;
            }
        }

        _potentialTargets = new List<Player>();

        RefreshPlayerHand();
    }

    /// <summary>
    /// A failed drop clears the marker's target, so that player is no longer shown as selected.
    /// </summary>
    public void OnTargetDeselected(Draggable a_drag)
    {
        _potentialTargets = new List<Player>();
        (a_drag as TargetDraggableWidget).target = null;
        RefreshPlayerHand();
    }

    /// <summary>
    /// Refreshes the secondary hands first, then the local player's hand.
    /// </summary>
    private void RefreshPlayerHand()
    {
        foreach (HandSecondaryUI hand in GameUI.Instance.hands.hands)
        {
            RefreshHand(hand);
        }

        RefreshHand(GameUI.Instance.hand.hand);
    }

    /// <summary>
    /// A hand already chosen by any marker shows SELECTED even while a new drag lists it as a
    /// potential target; only hands no marker has chosen can show SELECTABLE.
    /// </summary>
    private void RefreshHand(AHandUI a_hand)
    {
        if (_draggable.Find(x => x.target == a_hand.player))
        {
            a_hand.SetState(AHandUI.EPlayerState.SELECTED);
        }
        else
        {
            if (_potentialTargets.Contains(a_hand.player))
            {
                a_hand.SetState(AHandUI.EPlayerState.SELECTABLE);
            }
            else
            {
                a_hand.SetState(AHandUI.EPlayerState.NOT_SELECTABLE);
            }
        }
    }

    /// <summary>
    /// Destroys all markers and rebuilds them from the card now in the first drop-zone slot.
    /// Markers are laid out side by side under locator, each moved right by its index times its
    /// width; with width 2 the third marker sits 4 units right of the first. Finish is shown only
    /// when the zone is empty and Play only when it holds a card.
    /// </summary>
    private void OnBoardChanged()
    {
        for (int i = _draggable.Count - 1; i >= 0; --i)
        {
            DestroyImmediate(_draggable[i].gameObject);
        }

        _draggable.Clear();
        _potentialTargets.Clear();

        if (GameUI.Instance.dropZone._cards.Count > 0
            && GameUI.Instance.dropZone._cards[0].card is ACardSpecial card)
        {
            numberofTargetNeeded = card.targetNeeded.Count;
            Debug.Log(numberofTargetNeeded);
            for (int i = 0; i < card.targetNeeded.Count; ++i)
            {
                GameObject draggableObject = Instantiate(card.targetNeeded[i].gameObject);
                TargetDraggableWidget draggable = draggableObject.GetComponent<TargetDraggableWidget>();
                draggable.transform.SetParent(locator, false);
                Vector3 v = draggable.transform.localPosition;
                v.x += i * draggable.width;
                draggable.defaultPosition = v;
                // The listeners capture the draggable declared inside the loop body, so each
                // callback refers to its own marker.
                draggable.onDropSucess.AddListener(() => this.OnTargetSelected(draggable));
                draggable.onDropFail.AddListener(() => this.OnTargetDeselected(draggable));
                draggable.onDragStart.AddListener(() => this.OnTargetSelectorDrag(draggable));
                draggable.Reset();
                _draggable.Add(draggable);
            }
        }

        buttonFinish.gameObject.SetActive(GameUI.Instance.dropZone._cards.Count == 0);
        buttonPlay.gameObject.SetActive(GameUI.Instance.dropZone._cards.Count > 0);

        RefreshPlayerHand();
    }

    /*
     *  =============================================================================================
     *  Play Cards
     *  =============================================================================================
     */

    private void OnCardFinished()
    {
        // Runs when the played card has finished; every queued card is sent to the cemetery.
        GameUI.Instance.zoomer.SetCards(null, false);
        foreach (CardUI card in queue.Items)
        {
            GoToCemetery(card);
        }

        RefreshPlayerHand();
    }

    /// <summary>
    /// Takes the card out of the drop zone, cancels any movement in progress and moves it to the
    /// cemetery over 0.3 seconds. Only on arrival is it removed from the queue and destroyed, and
    /// OnAnimationFinished then runs once for each card.
    /// </summary>
    private void GoToCemetery(CardUI a_card)
    {
        GameUI.Instance.dropZone.RemoveCard(a_card);
        a_card.objectivePosition = GameUI.Instance.cemetery.drawLocator.position;

        if (a_card.currentMovement != null)
            StopCoroutine(a_card.currentMovement);
        a_card.currentMovement = StartCoroutine(a_card.GoToWithTime(a_card, 0.3f, () =>
        {
            queue.Remove(a_card);
            GameUI.Instance.cardsManager.DestroyCard(a_card);
            OnAnimationFinished();
        }));
    }

    /// <summary>
    /// Merges the potential targets of the card's first two target slots without duplicates, then
    /// either finishes directly or opens the picker with that list. Cards needing no target, and
    /// CardUnicorn, skip the picker. It reads slot 0 of the drop zone, so a card has to be in the
    /// drop zone first.
    /// </summary>
    public void OpenSelector()
    {
        _potentialTargets = (GameUI.Instance.dropZone._cards[0].card as ACardSpecial).targetsPotential(0);

        foreach (Player p in (GameUI.Instance.dropZone._cards[0].card as ACardSpecial).targetsPotential(1))
        {
            if (!_potentialTargets.Contains(p))
            {
                _potentialTargets.Add(p);
            }
        }

        ACardSpecial card = GameUI.Instance.dropZone._cards[0].card as ACardSpecial;

        if (card.targetNeeded.Count <= 0 || card is CardUnicorn)
        {

            OnFinished();

            return;
        }
        targetSelector.Open(this, card.targetNeeded.Count, _potentialTargets);
    }

    /// <summary>
    /// Runs after each card reaches the cemetery; the caller's delegate receives _callback only
    /// once the queue has emptied, and its card list is cleared afterwards. The phase then ends if
    /// nothing else can be played; otherwise dragging and zoom are re-enabled.
    /// </summary>
    private void OnAnimationFinished()
    {
        if (queue.Items.Count == 0)
        {
            _onFinishedDelegate.Invoke(_callback);
            _callback.cards.Clear();
        }

        if (!this.canPlayCards)
        {
            this.OnFinished();
        }
        else
        {
            GameUI.Instance.cardsManager.canDragCards = true;
            GameUI.Instance.zoomer.canZoom = true;
            this.onContextChanged.Raise();
        }
    }

    /// <summary>
    /// Stores the picker's choice, which OnFinished passes to the card's Play.
    /// </summary>
    public void TargetSelected(List<Player> targets)
    {
        this.targets = targets;
        OnFinished();
    }

    public override void OnFinished()
    {
        // Does nothing while cards are still queued, so calls made during a play are ignored.
        if (queue.Items.Count > 0)
        {
            return;
        }

        // With an empty drop zone the screen is hidden. Otherwise the top card and its linked
        // children are queued, removed from the current player's cards and added to _callback;
        // dragging and zoom are then locked and the card is played with the stored targets, and
        // OnCardFinished handles what follows.
        if (GameUI.Instance.dropZone._cards.Count == 0)
        {
            Hide();
        }
        else
        {
            CardUI card = GameUI.Instance.dropZone._cards[0];
            ACardSpecial special = card.card as ACardSpecial;

            // A spy steal card with another card linked after it is flagged as combined before it
            // plays.
            if (special is CardStealSpy && card.linkedCardAfter != null)
            {
                ((CardStealSpy)special).isCombined = true;
            }

            queue.Add(card);

            foreach (CardUI linked in card.LinkedChilds)
            {
                queue.Add(linked);
            }

            foreach (CardUI ui in queue.Items)
            {
                Game.context.currentPlayer.RemoveCard(ui.card);
                _callback.cards.Add(ui.card);
            }

            GameUI.Instance.cardsManager.canDragCards = false;
            GameUI.Instance.zoomer.canZoom = false;

            card.Play(this.OnCardFinished, targets);
        }
    }
}
