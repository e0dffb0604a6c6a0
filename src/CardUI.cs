/*
 * Draws one card on the table and drives its drag, zoom, selection and play behaviour on top of
 * Draggable. Fill copies an ACard's name, text, image, type decoration, value and power widgets
 * onto the view. Cards can be chained into a two-way linked list through AttachChild, and
 * dragging, failed drops and zooming treat the chain as one group. Play hands LaunchPower to the
 * ACard as its completion callback, and the caller's finish callback runs once the power set is
 * empty. Refresh and TintIfNeeded read the shared GameUI instance to decide the dashed line and
 * the darkening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class CardUI : Draggable, System.IComparable
{
    [Serializable]
    public class CardCustom
    {
        public ECardType type = ECardType.NONE;
        public GameObject customization;
    }

    [SerializeField] private SizeWidget size;

    public float cardReductor = 0.9f;
    public TextMeshPro title;
    public TextMeshPro description;
    public SpriteRenderer image;
    public CardCustom defaultCustomization;
    public List<ParticleSystem> selectedParticules = new List<ParticleSystem>();
    public List<CardCustom> customizations = new List<CardCustom>();
    public List<GameObject> powerGems = new List<GameObject>();
    public List<Transform> powerSocket = new List<Transform>();
    public PowerWidget powerPrefab;
    public PowerSet set;
    public TextMeshPro valueText;
    public GameObject dashedLine;
    public float dashedLineWidth = 0.5f;
    public Collider cardCollider;
    public Vector3 underCardsDisplacement = Vector3.zero;

    public TintObject tinter;
    private CardUI _linkedCardAfter;
    private CardUI _linkedCardBefore;

    private bool _isSelected;
    private List<PowerWidget> _powers = new List<PowerWidget>();

    public Color darkColor = Color.white;

    /// <summary>
    /// Horizontal space the card takes in a row: the size width divided by the card's x scale, plus
    /// the absolute x of underCardsDisplacement while the dashed line shows. For example, width 3
    /// at scale 1.5 gives 2, and with a displacement x of -0.5 and the line on, 2.5. Refresh runs
    /// first so the dashed line state is current.
    /// </summary>
    public float cardWidth
    {
        get
        {
            Refresh();
            float width = this.size.width;
            width /= this.card.transform.localScale.x;
            if (dashedLine.activeSelf)
            {
                width += Math.Abs(underCardsDisplacement.x);
            }

            return width;
        }
    }

    public CardUI linkedCardAfter { get { return _linkedCardAfter; } }
    public CardUI linkedCardBefore { get { return _linkedCardBefore; } }
    
    /// <summary>
    /// Sets both directions of the link; other existing links of either card are not touched.
    /// </summary>
    public void AttachChild(CardUI a_child)
    {
        _linkedCardAfter = a_child;
        a_child._linkedCardBefore = this;
    }
    
    /// <summary>
    /// Clears the link on both sides, so the former child no longer points back to this card.
    /// </summary>
    public void DetachChild()
    {
        if (linkedCardAfter != null)
        {
            linkedCardAfter.UnlinkFromParent();
        }
        _linkedCardAfter = null;
    }
    
    /// <summary>
    /// Clears both sides of the parent link and leaves this card's own child link in place.
    /// </summary>
    public void UnlinkFromParent()
    {
        if (linkedCardBefore != null)
        {
            linkedCardBefore._linkedCardAfter = null;
        }
        _linkedCardBefore = null;
    }

    /// <summary>
    /// Follows linkedCardAfter from the next card to the end of the chain, nearest first; the list
    /// is empty when there is no child.
    /// </summary>
    public List<CardUI> LinkedChilds
    {
        get
        {
            List<CardUI> cards = new List<CardUI>();
            CardUI compt = this.linkedCardAfter;
            while (compt != null)
            {
                cards.Add(compt);
                compt = compt.linkedCardAfter;
            }

            return cards;
        }
    }

    /// <summary>
    /// Same walk toward the head of the chain through linkedCardBefore, nearest parent first.
    /// </summary>
    public List<CardUI> LinkedParents
    {
        get
        {
            List<CardUI> cards = new List<CardUI>();
            CardUI compt = this.linkedCardBefore;
            while (compt != null)
            {
                cards.Add(compt);
                compt = compt.linkedCardBefore;
            }
            return cards;
        }
    }

    public void SetSelected(bool a_isSelected)
    {
        _isSelected = a_isSelected;
        Refresh();
    }

    void Refresh()
    {
        if (this._card != null)
        {
            description.text = this._card.description;
        }

        foreach (var v in selectedParticules)
        {
            if (_isSelected)
            {
                v.Play();
            }
            else
            {
                v.Stop();
            }
        }

        if (dashedLine != null)
        {
            // The dashed line shows only on the last card of its chain, and only while that card
            // is in the drop zone, not zoomed, has combined types and the drop zone is selective.
            if (LinkedChilds.Count == 0 && GameUI.Instance.dropZone._cards.Contains(this) &&
                !GameUI.Instance.zoomer.cardsZoomed.Contains(this) &&
                card.typeCombined.Length > 0 && GameUI.Instance.dropZone.isSelective)
            {
                dashedLine.SetActive(true);
            }
            else
            {
                dashedLine.SetActive(false);
            }
        }

        
    }

    /// <summary>
    /// Last applied tint state; colors are rewritten only when the need changes, not every frame.
    /// </summary>
    private bool _previousTint = false;
    void TintIfNeeded()
    {
        bool needTint = false;
        // A card is darkened while it is in the hand and cannot be dragged, or while it is the
        // cemetery's pile model.
        if (GameUI.Instance != null && GameUI.Instance.hand != null && GameUI.Instance.hand._cards.Contains(this) && !canBeDragged)
        {
            needTint = true;
        }else if (GameUI.Instance != null && GameUI.Instance.cemetery != null && GameUI.Instance.cemetery.pileModel == this)
        {
            needTint = true;
        }

        if (needTint != _previousTint)
        {
            _previousTint = needTint;
            Color color = Color.white;
            if (needTint)
            {
                color = darkColor;
            }
            
            valueText.color = color;
            image.color = color;
            tinter.color = color;
            tinter.Tint();
        }
    }
    
    protected override void Update()
    {
        base.Update();
        TintIfNeeded();
    }

    /// <summary>
    /// Checked in this order: with no GameUI Draggable decides; forceDrag allows every card;
    /// canDragCards false blocks every card; a special card that cannot be played is blocked;
    /// otherwise Draggable decides.
    /// </summary>
    public override bool canBeDragged
    {
        get 
        {
            if (GameUI.Instance == null)
            {
                return base.canBeDragged;
            }
            
            if (GameUI.Instance.cardsManager.forceDrag)
            {
                return true;
            }
            if (!GameUI.Instance.cardsManager.canDragCards)
            {
                return false;
            }
            
            if (card != null && card is ACardSpecial)
            {
                if (!(card as ACardSpecial).canBePlayed)
                {
                    return false;
                }
            }

            return base.canBeDragged;
        }
    }

    public ACard card
    {
        get { return _card; }
    }
    private ACard _card;

    public void Fill(ACard a_card)
    {
        this.margeHeight = 2f;
        this._card = a_card;
        gameObject.name = a_card.name;
        this.title.text = this._card.name;
        this.description.text = this._card.description;
        this.image.sprite = this._card.image;
        this.Refresh();

        CardCustom custom = null;
        // Every customization is hidden, then the last one matching the card type is turned back
        // on, so a type with no entry shows none.
        foreach (var v in customizations)
        {
            if (v.type == this._card.type)
            {
                custom = v;
            }

            v.customization.SetActive(false);
        }

        if (custom != null)
        {
            custom.customization.SetActive(true);
        }

        if (_powers.Count > 0)
        {
            // Power widgets from a previous Fill are destroyed, so refilling a view does not stack
            // them.
            for (int i = _powers.Count - 1; i >= 0; --i)
            {
                DestroyImmediate(_powers[i].gameObject);
            }
        }

        _powers.Clear();
        
        foreach (var power in powerGems)
        {
            power.gameObject.SetActive(false);
        }
        if (_card is ACardSpecial)
        {
            if (Game.Instance.extensionCards.Value)
            {
         
                ACardSpecial special = _card as ACardSpecial;
                // One power widget per point of power, limited by the number of sockets, and gems
                // limited the same way by the gem list. For example, power 3 with two sockets and
                // three gems gives two widgets and three active gems.
                for (int i = 0; i < special.power; i++)
                {
                    if (i < powerSocket.Count)
                    {
                        GameObject obj = Instantiate(powerPrefab.gameObject);
                        obj.transform.SetParent(powerSocket[i], false);
                        _powers.Add(obj.GetComponent<PowerWidget>());
                    }
                    if (i < powerGems.Count)
                    {
                        powerGems[i].SetActive(true);
                    }
                }
            }
            else
            {
                // Without the card extension a special card gets exactly one widget and one gem,
                // provided a socket and a gem exist.
                for (int i = 0; i < 1; i++)
                {
                    if (i < powerSocket.Count)
                    {
                        GameObject obj = Instantiate(powerPrefab.gameObject);
                        obj.transform.SetParent(powerSocket[i], false);
                        _powers.Add(obj.GetComponent<PowerWidget>());
                    }

                    if (i < powerGems.Count)
                    {
                        powerGems[i].SetActive(true);
                    }
                }
            }
        }

        // A negative value leaves the text empty, and special cards hide the value entirely.
        valueText.text = card.value >= 0 ? card.value.ToString() : string.Empty;
        valueText.gameObject.SetActive(!(_card is ACardSpecial));
        Refresh();
    }

    /// <summary>
    /// The stored callback waits for OnPowerArrived; the ACard calls LaunchPower when its own play
    /// step is done.
    /// </summary>
    public void Play(Action a_onFinishedCallback, List<Player> a_targets)
    {
        this._onFinishedCallback = a_onFinishedCallback;
        card.Play(LaunchPower, a_targets);
    }

    private Action _onFinishedCallback = null;
    /// <summary>
    /// With extension cards on, every power widget of this card and of each linked child is
    /// scheduled, staggered 0.2 s by index within each card, so children's first powers start
    /// alongside this card's. When nothing is launched, the play finishes at once.
    /// </summary>
    private void LaunchPower()
    {
        int powersCount = 0;
        if (Game.Instance.extensionCards.Value)
        {
            for (int i = 0; i < _powers.Count; i++)
            {
                powersCount++;
                PowerWidget widget = _powers[i];
                new WaitAndLaunch(this, () => { widget.Launch(); }, i * 0.2f);
            }

            foreach (var v in LinkedChilds)
            {
                for (int i = 0; i < v._powers.Count; i++)
                {
                    powersCount++;
                    PowerWidget widget = v._powers[i];
                    new WaitAndLaunch(this, () => { widget.Launch(); }, i * 0.2f);
                }
            }
        }

        if (powersCount == 0)
        {
            OnPowerArrived();
        }
    }

    /// <summary>
    /// Runs the finish callback only when set has no items left, then clears it so it fires at most
    /// once per Play; calls before Play or after finishing do nothing.
    /// </summary>
    public void OnPowerArrived()
    {
        if (_onFinishedCallback == null)
        {
            return;
        }

        if (set.Items.Count == 0)
        {
            _onFinishedCallback();
            _onFinishedCallback = null;
        }
    }

    /// <summary>
    /// Starting a drag unlinks this card from its parent, clears the zoom, takes the card and its
    /// children out of the drop zone and the hand, and lifts each of them 2 units.
    /// </summary>
    protected override void OnStartDrag()
    {
        base.OnStartDrag();
        cardCollider.gameObject.SetActive(false);
        UnlinkFromParent();

        GameUI.Instance.zoomer.SetCards(new List<CardUI>(), false);
        GameUI.Instance.dropZone.RemoveCard(this);
        GameUI.Instance.hand.RemoveCard(this);
        
        _memoryScreenSpace = Camera.main.WorldToScreenPoint(transform.position);
        // Offset between the card and the input point projected at the card's screen depth, so the
        // card keeps its place relative to the finger instead of snapping its centre to it.
        _memoryOffset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, _memoryScreenSpace.z));
        objectiveScale = transform.localScale;
        objectiveRotation = transform.rotation.eulerAngles;
        objectivePosition = transform.position;
        objectivePosition.y += 2f;
        objectivePositionApply = new Vector3(0, 1, 0);

        if (currentMovement != null)
        {
            StopCoroutine(currentMovement);
        }

        // Any running move is stopped before the lift starts, so two movements don't fight over
        // the transform.
        currentMovement = StartCoroutine(GoToWithTime(this, 0.3f));
        Refresh();

        foreach (CardUI v in LinkedChilds)
        {
            GameUI.Instance.dropZone.RemoveCard(v);
            GameUI.Instance.hand.RemoveCard(v);
            
            v._memoryScreenSpace = Camera.main.WorldToScreenPoint(v.transform.position);
            v._memoryOffset = v.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, v._memoryScreenSpace.z));
            v.objectiveScale = v.transform.localScale;
            v.objectiveRotation = v.transform.rotation.eulerAngles;
            v.objectivePosition = v.transform.position;
            v.objectivePosition.y += 2f;
            v.objectivePositionApply = new Vector3(0, 1, 0);

            if (v.currentMovement != null)
            {
                StopCoroutine(v.currentMovement);
            }

            // Children get the same lift, but their coroutines are started on this component.
            v.currentMovement = StartCoroutine(GoToWithTime(v, 0.3f));
            v.Refresh();
        }
    }

    protected override void OnDrag()
    {
        base.OnDrag();

        // Each linked child follows the drag through its own Displacement step.
        foreach (CardUI v in LinkedChilds)
        {
            v.Displacement();
        }
    }

    protected override void OnDropFail()
    {
        base.OnDropFail();
        cardCollider.gameObject.SetActive(true);

        // Copied before DetachChild, because after it this card has no child and the property
        // would return an empty list.
        List<CardUI> cards = LinkedChilds;

        GameUI.Instance.hand.AddCard(this);
        DetachChild();
        
        // Every former chain member goes back to the hand as a separate card with its link to the
        // next card broken.
        foreach (var v in cards)
        {
            GameUI.Instance.hand.AddCard(v);
            v.DetachChild();
        }
        Refresh();
    }

    protected override void OnDropSucess()
    {
        base.OnDropSucess();
        // The collider hidden at drag start comes back after a drop, whether it failed or
        // succeeded.
        cardCollider.gameObject.SetActive(true);
    }

    protected override void OnClick()
    {
        base.OnClick();
        // The zoom shows the chain as parents (nearest first), this card, then children.
        GameUI.Instance.zoomer.SetCards(new List<CardUI>(), false);
        GameUI.Instance.zoomer.AddCards(LinkedParents, false);
        GameUI.Instance.zoomer.AddCard(this, false);
        GameUI.Instance.zoomer.AddCards(LinkedChilds, false);
        Refresh();
    }

    /// <summary>
    /// Null or non-CardUI objects sort before this card, a view without an ACard sorts first, and
    /// otherwise the order comes from ACard.CompareTo.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null || !(obj is CardUI)) return 1;
        if (this.card == null)
            return -1;
        if (((CardUI) obj).card == null)
            return 1;

        return card.CompareTo(((CardUI) obj).card);
    }
}
