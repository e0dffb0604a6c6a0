/*
 * Runs a turn-based card game for two or more players as a chain of screen callbacks. Each step
 * shows a gameInterface screen and hands it the next handler, so a turn flows StartPlayerTurn,
 * OnRecap, OnStartPlayerTurn, OnTurnStart, then the draw, special, attack and defence steps,
 * OnCleanBoard, OnRemoveOverCard and OnNextPlayer. Turn and attack state is shared through the
 * static Context, which also holds the CemeteryL discard pile and the attack and message
 * histories. StartGame must run first, because it creates the players and fills Context before
 * Reset deals the cards. The game ends when one or no player is left alive, or when the deck is
 * empty and no seated player is still owed a final turn.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until a Game has awoken, and a second Game would replace
    /// it.
    /// </summary>
    public static Game Instance = null;
    /// <summary>
    /// Static, so it outlives a single game. StartGame replaces deck and allPlayers, and Reset
    /// clears cemetery and history. The other fields keep their values until they are overwritten.
    /// </summary>
    public static Context context = new Context();

    //Configuration
    public IntReference maxCardPerPlayer;
    /// <summary>
    /// Number of cards dealt to each player in Reset.
    /// </summary>
    public IntReference playerCardsCount;
    /// <summary>
    /// Also picks the extension life table in StartGame. It adds deckExtension to the deck only
    /// when normalCards is also set.
    /// </summary>
    public BoolReference extensionCards;
    public BoolReference normalCards;
    /// <summary>
    /// When set, Reset deals each player one country, and a life lost to an attack or an epidemic
    /// gives a country to the player who caused it.
    /// </summary>
    public BoolReference extentionCountry;
    /// <summary>
    /// Copied into deck.isInfinite when a game starts.
    /// </summary>
    public BoolReference modeSurvivor;

    /// <summary>
    /// Against a player who does not drink, an attack whose value is below this is cancelled, and
    /// one at or above it costs a life. For example, with a threshold of 3, a value of 2 is
    /// cancelled and a value of 3 costs a life.
    /// </summary>
    public IntReference maxDrinkForNonDrinkingPlayer;

    public Deck deckBase = null;
    public Deck deckNormal = null;
    public Deck deckExtension = null;
    public Countries deckCountries = null;

    public AudioPlayer defAudio;
    public AudioPlayer defAllAudio;
    public AudioPlayer drinkAudio;
    public AudioPlayer hasDrankAudio;

    public AudioPlayer loseLifeAudio;
    public AudioPlayer loseAllLifeAudio;

    public AudioPlayer gameStartAudio;
    public AudioPlayer gameEndAudio;

    public AudioPlayer epidemyAudio;

    /// <summary>
    /// Indexed by the number of players, not by player. A 4-player game reads index 4, so each list
    /// needs at least five entries, and indexes 0 and 1 are never read because StartGame needs two
    /// players.
    /// </summary>
    public List<int> lifePointsConfigurationNormal = new List<int>();
    public List<int> lifePointsConfigurationExtension = new List<int>();

    public int playerCount = 2;

    /// <summary>
    /// Players still entitled to a turn. Reset fills it with everyone. A player is removed on death
    /// or when they start a turn with an empty deck, and SwitchToNextPlayer only stops on players
    /// still in this list.
    /// </summary>
    private List<Player> _playersLastTurn = new List<Player>();
    private List<Player> _players = new List<Player>();

    /// <summary>
    /// Index into _players. SwitchToNextPlayer computes it over context.allPlayers, which StartGame
    /// sets to this same list.
    /// </summary>
    private int _indexCurrentPlayer;
    private Player _currentPlayer
    {
        get { return _players[_indexCurrentPlayer]; }
    }

    public Deck deck;
    public GameUI gameInterface = null;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// With fewer than two players it logs and returns, leaving the previous game untouched. Old
    /// Player objects are destroyed immediately, inside this call, before the new ones are created
    /// as children of this object.
    /// </summary>
    public void StartGame(List<PlayerConfig> a_players)
    {
        if (a_players.Count < 2)
        {
            Debug.LogError("You need at least 2 players to start");
            return;
        }

        //clean players
        for (int i = _players.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(_players[i].transform.gameObject);
        }
        _players.Clear();

        for (int i = 0; i < a_players.Count; i++)
        {
            GameObject go = new GameObject("Player " + (i + 1) + " - " + a_players[i].name);
            go.transform.SetParent(this.transform);
            Player player = go.AddComponent<Player>();
            int lifePoints = 1;
            // Either extension flag selects the extension life table, so a country-only game also
            // uses it.
            if (this.extensionCards.Value || this.extentionCountry.Value)
            {
                lifePoints = this.lifePointsConfigurationExtension[a_players.Count];
            }
            else
            {
                lifePoints = this.lifePointsConfigurationNormal[a_players.Count];
            }
            player.Init(a_players[i].name, lifePoints, a_players[i].isDrinking);
            _players.Add(player);
        }

        GameUI.Instance.returnBtn.SetActive(true);

        // context.deck and this.deck are the same object from here on: Reset builds it through
        // context.deck, and turns draw from this.deck.
        context.deck = deck;
        context.deck.isInfinite = this.modeSurvivor.Value;
        context.allPlayers = this._players;
        this.Reset();
    }

    /// <summary>
    /// With normalCards set the deck is built from deckNormal, plus deckExtension when
    /// extensionCards is set. Otherwise it uses deckBase alone, and extensionCards is ignored. For
    /// example, normal and extension both on gives the list [deckNormal, deckExtension].
    /// </summary>
    private void CreateDeck()
    {
        List<Deck> decks;
        if (this.normalCards.Value)
        {
            decks = new List<Deck>{
                deckNormal,
            };
            if (this.extensionCards.Value)
            {
                decks.Add(deckExtension);
            }
        }
        else
        {
            decks = new List<Deck>{
                deckBase,
            };
        }
        context.deck.CreateDeck(decks);
    }

    public void Reset()
    {
        // Order matters here. The country deck and the card deck are rebuilt and shuffled, and the
        // cemetery and history cleared, before any player is dealt a card.
        deckCountries.CreateDeck();

        context.deck.ResetDeck();

        CreateDeck();
        context.deck.ShuffleAllCards();
        context.cemetery.Clear();
        context.history.Clear();

        foreach (Player player in _players)
        {
            player.ResetCountries();
            player.ResetCards();
            player.ResetLifePoint();

            if (extentionCountry.Value)
            {
                player.AddCountry(deckCountries.DrawFirstCountry());
            }
            // Cards are dealt one player at a time, not round the table. With 3 cards each, player
            // one gets draws 1 to 3 and player two gets 4 to 6. A null draw is skipped, so when
            // the deck runs short the later players simply get fewer cards.
            for (int i = 0; i < this.playerCardsCount.Value; i++)
            {
                ACard card = this.deck.DrawFirstCard();
                if (card != null)
                {
                    player.AddCard(card);
                }
            }
        }

        // Everyone starts as entitled to a turn.
        _playersLastTurn.Clear();
        foreach (Player player in _players)
        {
            _playersLastTurn.Add(player);
        }

        _indexCurrentPlayer = 0;

        GameUI.Instance.ResetScreen();
        GameUI.Instance.ResetCards();
        GameUI.Instance.ResetGameElements();
        GameUI.Instance.billboard.Display(string.Empty, ECardType.NONE);

        // The first screen calls StartPlayerTurn when it finishes, which starts seat 0's turn.
        this.gameInterface.firstScreen.Show(this.StartPlayerTurn);
        this.gameStartAudio.Play(true);
    }

    /// <summary>
    /// Forward Fisher-Yates shuffle. Each position j swaps with a random index in [j, count), since
    /// the integer Random.Range excludes its maximum. With 3 items, j=0 picks from 0 to 2 and j=1
    /// picks from 1 to 2. The last position is left out because it could only swap with itself.
    /// </summary>
    private void Shuffle<T>(List<T> a_array)
    {
        int count = a_array.Count;
        for (int last = count - 1, j = 0; j < last; j++)
        {
            int randomIndex = UnityEngine.Random.Range(j, count);
            var tmp = a_array[j];
            a_array[j] = a_array[randomIndex];
            a_array[randomIndex] = tmp;
        }
    }

    private void ShufflePlayers()
    {
        Shuffle(_players);
    }

    /// <summary>
    /// The card is taken from the first player whose RemoveCard reports success. It is then
    /// destroyed whether or not any player held it.
    /// </summary>
    internal void DestroyCard(ACard a_card)
    {
        foreach (Player player in this._players)
        {
            if (player.RemoveCard(a_card))
            {
                break;
            }
        }
        a_card.Destroy();
    }

    /// <summary>
    /// Searches forward from the current seat for the next player still in the final-round list,
    /// wrapping round the table. If nobody else qualifies, the last pass lands back on lastPlayerId,
    /// so the index stays put.
    /// </summary>
    private void SwitchToNextPlayer()
    {
        int lastPlayerId = _indexCurrentPlayer;
        for (int i = 0; i < context.allPlayers.Count; i++)
        {
            int nextPlayerId = (lastPlayerId + 1 + i) % context.allPlayers.Count;
            // Passing or reaching seat 0 counts as a new round, even when seat 0 is skipped. For
            // example, with 3 players and seat 2 current, the first candidate is seat 0, so turnId
            // goes up.
            if (nextPlayerId == 0)
            {
                ++context.turnId;
            }
            // Landing on lastPlayerId happens on the last pass, when no other seat qualified.
            if (nextPlayerId == lastPlayerId
                || _playersLastTurn.Contains(context.allPlayers[nextPlayerId]))
            {
                _indexCurrentPlayer = nextPlayerId;
                break;
            }
        }
    }

    //recap
    public void StartPlayerTurn(FinishedCallback a_callback)
    {
        context.currentPlayer = _currentPlayer;
        // Power starts at zero each turn, and special cards played this turn add to it.
        context.currentPower = 0;
        this.gameInterface.playerTurn.Show(this.OnRecap, context.currentPlayer);
    }

    //recap
    public void OnRecap(FinishedCallback a_callback)
    {
        //send player history action
        List<Context.SpecialHistory> history = context.specialHistory.FindAll(
            x => x.target == context.currentPlayer);
        // The matching entries are collected before removal, so each message is shown at one recap
        // only and then dropped.
        context.specialHistory.RemoveAll(x => history.Contains(x));

        // With nothing pending, the recap screen is skipped.
        if (history.Count == 0)
        {
            this.OnStartPlayerTurn(null);
        }
        else
        {
            this.gameInterface.recap.Show(this.OnStartPlayerTurn, history);
        }
    }

    public void OnStartPlayerTurn(FinishedCallback a_callback)
    {
        if (context.currentPlayer.isInLife == false)
        {
            bool canContinue = false;
            // GetOtherPlayers returns only living players, so canContinue is true exactly when
            // that list is not empty.
            foreach (Player player in context.GetOtherPlayers(context.currentPlayer))
            {
                if (player.isInLife)
                {
                    canContinue = true;
                }
            }
            if (canContinue)
            {
                this.gameInterface.playerIsDead.Show(this.OnNextPlayer, context.currentPlayer);
                // The dead player is removed from the turn list so that SwitchToNextPlayer no
                // longer stops on them.
                _playersLastTurn.Remove(context.currentPlayer);

                this.loseAllLifeAudio.Play(false);
            }
            else
            {
                this.gameEndAudio.Play(false);

                this.ComputeWinner();
                this.gameInterface.gameIsFinished.Show(this.OnChoicesFinished, context.winner, context.playersLifePoint, context.playersMostKiller);
            }
        }
        else
        {
            // New countries are shown first. The lambda carries on with the same deck check as the
            // branches below once that screen finishes.
            List<ACountry> newCountries = context.currentPlayer.ConsumeNewCountries();
            if (newCountries.Count > 0)
            {
                this.gameInterface.newCountries.Show(this.OnNewCountries, () =>
                {
                    if (this.deck.IsThereCardsEnougth(1))
                    {
                        this.OnTurnStart(null);
                    }
                    else
                    {
                        // An empty deck makes this the player's final turn. They leave
                        // _playersLastTurn, and the game ends once OnNextPlayer reaches someone no
                        // longer in it.
                        _playersLastTurn.Remove(context.currentPlayer);
                        this.gameInterface.lastTurn.Show(this.OnTurnStart);
                    }
                },
                newCountries);
            }
            else if (this.deck.IsThereCardsEnougth(1))
            {
                this.OnTurnStart(null);
            }
            else
            {
                _playersLastTurn.Remove(context.currentPlayer);
                this.gameInterface.lastTurn.Show(this.OnTurnStart);
            }
        }
    }

    /// <summary>
    /// Priority order: epidemic first, then sleep, then a normal draw. With an empty deck the draw
    /// is skipped and play goes straight to special cards.
    /// </summary>
    public void OnTurnStart(FinishedCallback a_callback)
    {
        //if epidemy is in effect
        if (context.currentPlayer.epidemy.isEffective == true)
        {
            this.OnEpidemy(null);
        }
        else if (context.currentPlayer.sleep.isEffective == true)
        {
            this.OnSleeping(null);
        }
        else if (this.deck.IsThereCardsEnougth(1))
        {
            this.OnDrawCard(null);
        }
        else
        {
            this.OnPlaySpecialCards(null);
        }
    }

    public void OnNewCountries(DelegateCallback a_callback)
    {
        // Runs the continuation handed over by the new-countries screen.
        a_callback.action();
    }

    public void OnDrawCard(FinishedCallback a_callback)
    {
        // The player draws one card plus their modifier. A modifier of 2 draws 3 cards.
        int cardDrawAmount = 1 + context.currentPlayer.drawCardNormalModificator;
        List<ACard> tmp = new List<ACard>();
        for (int i = 0; i < cardDrawAmount; i++)
        {
            tmp.Add(this.deck.DrawFirstCard());
        }
        this.gameInterface.drawCard.Show(this.OnPlaySpecialCards, tmp);
    }

    public void OnEpidemy(FinishedCallback a_callback)
    {
        this.gameInterface.playerHasEpimidy.Show(this.OnEpidemyResolve);
        this.epidemyAudio.Play(false);

        // The epidemic's turn counter goes up on each turn it triggers. Its resolution comes
        // later, through the screen's callback.
        context.currentPlayer.epidemy.currentTurn++;
    }

    public void OnEpidemyResolve(ChoiceCallback a_callback)
    {
        // Choice 1 means losing a life. Any other choice means drinking, which only plays a sound.
        // With countries on, the player who caused the epidemic gets a country.
        if (a_callback.choiceIndex == 1)
        {
            context.currentPlayer.RemoveLifePoint(1);

            if (extentionCountry.Value)
            {
                context.currentPlayer.epidemy.source.AddCountry(deckCountries.DrawFirstCountry());
            }

            if (context.currentPlayer.isInLife == false)
            {
                this.loseAllLifeAudio.Play(false);

                // The game ends when one or no player is still alive.
                bool canContinue = context.GetAllPlayersInLife().Count > 1;
                if (canContinue)
                {
                    this.gameInterface.playerIsDead.Show(this.OnCleanBoard, context.currentPlayer);
                    _playersLastTurn.Remove(context.currentPlayer);
                }
                else
                {
                    this.ComputeWinner();
                    this.gameInterface.gameIsFinished.Show(this.OnChoicesFinished, context.winner, context.playersLifePoint, context.playersMostKiller);
                }
            }
            else
            {
                this.loseLifeAudio.Play(false);
            }
        }
        else
        {
            this.hasDrankAudio.Play(false);
        }

        // After a death, the death or end screen already holds the next callback, so the turn must
        // stop here.
        if (context.currentPlayer.isInLife == false)
        {
            return;
        }

        // A player who survives an epidemic can still be asleep. Otherwise they go on to draw.
        if (context.currentPlayer.sleep.isEffective == true)
        {
            this.OnSleeping(null);
        }
        else
        {
            this.OnDrawCard(null);
        }
    }

    public void OnSleeping(FinishedCallback a_callback)
    {
        // Sleeping skips drawing, special cards and attacking, and goes straight to OnNextPlayer.
        this.gameInterface.playerIsSleeping.Show(this.OnNextPlayer);
        context.currentPlayer.sleep.source = null;
    }

    public void OnPlaySpecialCards(FinishedCallback a_callback)
    {
        // Both lists decide the branch. With neither kind of card the turn goes to cleanup. With
        // attacks but no playable specials, special selection is skipped. Otherwise the special
        // selection screen opens.
        List<ACard> tmpAtk = GetAllCardAtk(context.currentPlayer);

        List<ACard> tmp = GetAllCardSpecial(context.currentPlayer);
        if (tmp.Count == 0 && tmpAtk.Count == 0)
        {
            this.gameInterface.cantPlayAnyCards.Show(this.OnCleanBoard);
        }
        else if (tmp.Count == 0)
        {
            this.OnSpecialCardPlayed(null);
        }
        else
        {
            this.gameInterface.selectCardSpecial.Show(this.OnSpecialCardPlayed, context.currentPlayer, new ECardType[] { ECardType.SPECIAL });
        }
    }

    private List<ACard> GetAllCardAtk(Player a_player)
    {
        List<ACard> result = new List<ACard>();

        result.AddRange(a_player.GetCards<ACardAtk>().ToArray());

        // Defence cards count as attacks while canAtkWithDef is positive. GetAllCardDef mirrors
        // this with canDefWithAtk.
        if (a_player.canAtkWithDef > 0)
        {
            result.AddRange(a_player.GetCards<ACardDef>().ToArray());
        }

        return result;
    }

    private List<ACard> GetAllCardDef(Player a_player)
    {
        List<ACard> result = new List<ACard>();

        result.AddRange(a_player.GetCards<ACardDef>().ToArray());

        if (a_player.canDefWithAtk > 0)
        {
            result.AddRange(a_player.GetCards<ACardAtk>().ToArray());
        }

        return result;
    }

    private List<ACard> GetAllCardSpecial(Player a_player)
    {
        List<ACard> result = new List<ACard>();

        // Only special cards flagged canBePlayed are offered.
        result.AddRange(a_player.GetCards<ACardSpecial>().FindAll(x => x.canBePlayed).ToArray());

        return result;
    }

    public void OnSpecialCardPlayed(CardsSelected a_selection)
    {

        // A null or empty selection means the player chose no special, so play moves on to the
        // attack step.
        if (a_selection != null && a_selection.cards.Count > 0)
        {
            foreach (ACardSpecial card in a_selection.GetCards<ACardSpecial>())
            {
                // Each played special adds its power to the turn total and goes to the cemetery.
                context.currentPower += card.power;
                context.currentPlayer.RemoveCard(card);
                context.cemetery.AddCard(card);
            }

            // The exact type is compared, so a subclass of CardUnicorn does not trigger the
            // survivor check.
            if (a_selection.cards.Find(x => x.GetType() == typeof(CardUnicorn)) != null)
            {
                bool canContinue = false;
                foreach (Player player in context.GetOtherPlayers(context.currentPlayer))
                {
                    if (player.isInLife)
                    {
                        canContinue = true;
                    }
                }
                if (canContinue == false)
                {
                    this.ComputeWinner();
                    this.gameInterface.gameIsFinished.Show(this.OnChoicesFinished, context.winner, context.playersLifePoint, context.playersMostKiller);
                }
            }
        }
        else
        {
            this.OnPlayAtk(null);
        }
    }

    public void OnPlayAtk(FinishedCallback a_callback)
    {
        List<ACard> tmp = this.GetAllCardAtk(context.currentPlayer);

        if (tmp.Count > 0)
        {
            this.gameInterface.selectCardAtk.Show(this.OnAtkChoosen);
        }
        else
        {
            // With no attack cards, an empty AtkSelected sends OnAtkChoosen down its zero-value
            // path, straight to cleanup.
            this.OnAtkChoosen(new AtkSelected());
        }
    }

    public void OnAtkChoosen(AtkSelected a_selection)
    {
        // Each attack starts from a fresh AtkFinal. A positive atkValue leads to defence, a
        // negative one makes the target drink a full drink, and zero goes straight to cleanup.
        context.currentAtk = new AtkFinal();

        context.currentAtk.atkGlobal = a_selection.cards;
        context.currentAtk.target = a_selection.target;
        context.currentAtk.attacker = context.currentPlayer;

        if (context.currentAtk.atkValue > 0)
        {
            this.gameInterface.playerTurn.Show(this.OnAtkPresentation, context.currentAtk.target);
        }
        else if (context.currentAtk.atkValue < 0)
        {
            this.gameInterface.playerTurn.Show(this.OnDrinkFull, context.currentAtk.target);
        }
        else
        {
            this.OnCleanBoard(null);
        }
    }

    public void OnAtkMirrorChange(FinishedCallback a_callback)
    {
        // After a mirror the roles are already swapped, so the presentation runs again with the
        // original attacker defending.
        this.gameInterface.mirror.Show(this.OnAtkPresentation);
    }

    public void OnAtkPresentation(FinishedCallback a_callback)
    {
        // If the target has no usable defence, a player who does not drink is checked against the
        // threshold. A drinking player goes straight to choosing between drinking and losing a
        // life.
        List<ACard> tmp = this.GetAllCardDef(context.currentAtk.target);
        if (tmp.Count > 0)
        {
            this.gameInterface.displayDef.Show(this.OnDefTacticChoosen);
        }
        else
        {
            if (context.currentAtk.target.isDrinking == false)
            {
                if (context.currentAtk.value < maxDrinkForNonDrinkingPlayer.Value)
                {
                    this.gameInterface.withoutDrinkingAtkCanceled.Show(this.OnCleanBoard);
                }
                else
                {
                    this.gameInterface.withoutDrinkingAtkTooStrong.Show(this.OnLoseLife);
                }
            }
            else
            {
                this.gameInterface.noCardDef.Show(this.OnChooseResult);
            }
        }
    }

    public void OnDefTacticChoosen(ChoiceCallback a_callback)
    {
        // The choice index maps onto EDef. An index that matches no option leaves the flow waiting
        // with no next step.
        if (a_callback.choiceIndex == (int)EDef.PLAY)
        {
            this.OnPlayDef(null);
        }
        else if (a_callback.choiceIndex == (int)EDef.DRINK)
        {
            this.gameInterface.playerIsDrinking.Show(this.OnDrinkingFinished);
            this.drinkAudio.Play(false);
        }
        else if (a_callback.choiceIndex == (int)EDef.LOSE_LIFE)
        {
            this.OnLoseLife(null);
        }
    }

    public void OnDrinkFull(FinishedCallback a_callback)
    {
        this.gameInterface.playerGiveAFullDrink.Show(this.OnDrinkingFinished);
    }

    public void OnPlayDef(FinishedCallback a_callback)
    {
        this.gameInterface.selectCardsDef.Show(this.OnDefChoosen, context.currentAtk.target, new ECardType[] { ECardType.DEF });
        this.defAudio.Play(false);
    }

    public void OnDefChoosen(CardsSelected a_selection)
    {
        // Stored before any branch, so OnCleanBoard later moves these cards to the cemetery.
        context.currentAtk.defGlobal = a_selection.GetCards<ACard>();

        if (context.currentAtk.target.isDrinking == false)
        {
            // A player who does not drink is spared when they played at least one card and either
            // the value is below the threshold or their first chosen card is a CardChemist. Only
            // the first card is checked for the chemist.
            if (context.currentAtk.defGlobal.Count > 0
                && (context.currentAtk.value < maxDrinkForNonDrinkingPlayer.Value || context.currentAtk.defGlobal[0] is CardChemist))
            {
                this.gameInterface.withoutDrinkingAtkCanceled.Show(this.OnCleanBoard);
            }
            else
            {
                this.gameInterface.withoutDrinkingAtkTooStrong.Show(this.OnLoseLife);
            }
        }
        else
        {
            // A mirror works only when it is the single card played. The attack is then sent back
            // with attacker and target swapped.
            if (context.currentAtk.defGlobal.Count == 1 && context.currentAtk.defGlobal[0] is CardMirror)
            {
                context.currentAtk.target.RemoveCard(context.currentAtk.defGlobal[0]);
                context.cemetery.AddCard(context.currentAtk.defGlobal[0]);
                // Emptying the list keeps OnCleanBoard from moving the mirror to the cemetery a
                // second time.
                context.currentAtk.defGlobal.Clear();

                Player tmp = context.currentAtk.target;
                context.currentAtk.target = context.currentAtk.attacker;
                context.currentAtk.attacker = tmp;

                this.gameInterface.playerTurn.Show(this.OnAtkMirrorChange, context.currentAtk.target);
            }
            else if (context.currentAtk.isWater)
            {
                this.gameInterface.playerIsDrinkingWater.Show(this.OnDrinkingFinished);
            }
            else if (context.currentAtk.value > 0)
            {
                this.gameInterface.selectDef.Show(this.OnChooseResult);
            }
            else
            {
                this.gameInterface.defCanceledAtk.Show(this.OnCleanBoard);
                this.defAllAudio.Play(false);
            }
        }
    }

    public void OnChooseResult(ChoiceCallback a_choice)
    {
        // Choice 0 means drink, and any other index means losing a life.
        context.currentAtk.resolution = a_choice.choiceIndex == 0 ? EAtkResolution.DRINK : EAtkResolution.LOSE_LIFE;


        if (context.currentAtk.resolution == EAtkResolution.DRINK)
        {
            this.gameInterface.playerIsDrinking.Show(this.OnDrinkingFinished);
            this.drinkAudio.Play(false);
        }
        else
        {
            this.OnLoseLife(null);
        }
    }

    public void OnDrinkingFinished(ChoiceCallback a_callback)
    {
        // Choice 1 turns the drink into a lost life. Otherwise the attack is recorded with zero
        // life lost.
        if (a_callback.choiceIndex == 1)
        {
            this.OnLoseLife(null);
        }
        else
        {
            AddAtkOnHistory(0);
            this.hasDrankAudio.Play(false);
            this.OnCleanBoard(null);
        }
    }

    /// <summary>
    /// Gathers the defence cards, then each attack's base and combo cards. The attacker is recorded
    /// as context.currentPlayer rather than currentAtk.attacker.
    /// </summary>
    private void AddAtkOnHistory(int a_lifePointLose)
    {
        List<ACard> listCard = new List<ACard>();
        foreach (ACard card in context.currentAtk.defGlobal)
        {
            listCard.Add(card);
        }
        foreach (AtkCombo atk in context.currentAtk.atkGlobal)
        {
            listCard.Add(atk.cardBase);
            if (atk.cardCombo != null)
            {
                listCard.Add(atk.cardCombo);
            }
        }
        context.history.Add(new Context.AtkHistory(context.currentPlayer, context.currentAtk.target, context.currentAtk.atkValue, context.currentAtk.defValue, a_lifePointLose, listCard));
    }

    public void OnLoseLife(FinishedCallback a_callback)
    {
        // Damage is 1 plus the target's modifier, so a modifier of 1 removes 2 life points, and
        // the same number goes into the history.
        context.currentAtk.target.RemoveLifePoint(1 + context.currentAtk.target.loseLifePointModificator);

        this.AddAtkOnHistory(1 + context.currentAtk.target.loseLifePointModificator);

        if (extentionCountry.Value)
        {
            // The country goes to currentAtk.attacker, which after a mirror is the original
            // target.
            context.currentAtk.attacker.AddCountry(deckCountries.DrawFirstCountry());
        }

        if (context.currentAtk.target.isInLife == false)
        {
            bool canContinue = context.GetAllPlayersInLife().Count > 1;

            if (canContinue)
            {
                this.gameInterface.playerIsDead.Show(this.OnCleanBoard, context.currentAtk.target);
                // A dead target leaves the turn list, so their seat is skipped from now on.
                _playersLastTurn.Remove(context.currentAtk.target);

                this.loseAllLifeAudio.Play(false);
            }
            else
            {
                this.gameEndAudio.Play(false);
                this.ComputeWinner();
                this.gameInterface.gameIsFinished.Show(this.OnChoicesFinished, context.winner, context.playersLifePoint, context.playersMostKiller);
            }
        }
        else
        {
            this.loseLifeAudio.Play(false);
            this.OnCleanBoard(null);
        }
    }

    public void OnCleanBoard(FinishedCallback a_callback)
    {
        // Base attack cards, combo cards and defence cards go to the cemetery.
        foreach (AtkCombo atk in context.currentAtk.atkGlobal)
        {
            if (atk.cardBase != null)
            {
                atk.cardBase.owner.RemoveCard(atk.cardBase);
                context.cemetery.AddCard(atk.cardBase);
            }
            if (atk.cardCombo != null)
            {
                atk.cardCombo.owner.RemoveCard(atk.cardCombo);
                context.cemetery.AddCard(atk.cardCombo);
            }
        }

        foreach (ACard card in context.currentAtk.defGlobal)
        {
            card.owner.RemoveCard(card);
            context.cemetery.AddCard(card);
        }

        // The target is kept before currentAtk is replaced. The extra turn screen before
        // discarding appears only when an attack with a target just ended. For example, with a
        // limit of 5 and 6 cards in hand after an attack, the turn screen shows first and then the
        // discard screen.
        Player finishedTarget = context.currentAtk.target;
        context.currentAtk = new AtkFinal();

        if (context.currentPlayer.GetCards<ACard>().Count > this.maxCardPerPlayer.Value && finishedTarget != null)
        {
            this.gameInterface.playerTurn.Show(this.OnRemoveOverCard, context.currentPlayer);
        }
        else
        {
            this.OnRemoveOverCard(null);
        }
    }

    public void OnRemoveOverCard(FinishedCallback a_callback)
    {
        // Over the limit, the discard screen opens. Otherwise an empty CardsDiscared ends the
        // turn.
        if (context.currentPlayer.GetCards<ACard>().Count > this.maxCardPerPlayer.Value)
        {
            this.gameInterface.discardCards.Show(this.OnRemoveCards);
        }
        else
        {
            this.OnRemoveCards(new CardsDiscared());
        }
    }

    public void OnRemoveCards(CardsDiscared a_callback)
    {
        // Discarded cards go to the cemetery. Only an empty or null discard moves on to the next
        // player here.
        if (a_callback != null && a_callback.cards.Count > 0)
        {
            foreach (ACard card in a_callback.cards)
            {
                context.currentPlayer.RemoveCard(card);
                context.cemetery.AddCard(card);
            }
        }
        else
        {
            this.OnNextPlayer(null);
        }
    }

    /// <summary>
    /// Ties on top life points are broken by the total attack recorded against each tied player; a
    /// further tie picks at random from the tied players.
    /// </summary>
    private void ComputeWinner()
    {
        context.playersMostKiller.Clear();

        context.playersLifePoint.Clear();
        // First finds the highest life total. For example, with lives of 3, 3 and 1, the two
        // players on 3 are tied.
        int maxlifePoint = 0;
        foreach (Player player in _players)
        {
            maxlifePoint = Mathf.Max(maxlifePoint, player.lifePoint);
        }
        context.playersLifePoint = _players.FindAll(x => x.lifePoint == maxlifePoint);
        if (context.playersLifePoint.Count == 1)
        {
            context.winner = context.playersLifePoint[0];
        }
        else
        {
            Dictionary<Player, int> atkTotalPerPlayer = new Dictionary<Player, int>();

            int maxDamageTaken = 0;
            foreach (Player player in context.playersLifePoint)
            {
                int damageTaken = 0;
                // Sums atkAmount from every recorded attack on each tied player. With totals of 5
                // and 2, only the player on 5 ends up in playersMostKiller and wins.
                foreach (Context.AtkHistory history in context.history.FindAll(x => x.target == player))
                {
                    damageTaken += history.atkAmount;
                }
                atkTotalPerPlayer[player] = damageTaken;
                maxDamageTaken = Mathf.Max(maxDamageTaken, damageTaken);
            }

            foreach (Player player in atkTotalPerPlayer.Keys)
            {
                if (atkTotalPerPlayer[player] == maxDamageTaken && context.playersLifePoint.Contains(player))
                {
                    context.playersMostKiller.Add(player);
                }
            }

            if (context.playersMostKiller.Count == 1)
            {
                context.winner = context.playersMostKiller[0];
            }
            else
            {
                //random
                context.winner = context.playersLifePoint[UnityEngine.Random.Range(0, context.playersLifePoint.Count)];
            }
        }
    }

    public void OnNextPlayer(FinishedCallback a_callback)
    {
        this.SwitchToNextPlayer();
        // The next turn runs while the deck still has a card, or while the player is still owed a
        // final turn. Otherwise the game is scored and ends.
        if (this.deck.IsThereCardsEnougth(1) || _playersLastTurn.Contains(_currentPlayer))
        {
            this.StartPlayerTurn(null);
        }
        else
        {
            this.ComputeWinner();
            this.gameInterface.gameIsFinished.Show(this.OnChoicesFinished, context.winner, context.playersLifePoint, context.playersMostKiller);
        }
    }

    public void OnChoicesFinished(ChoiceCallback a_callback)
    {
        // Choice 0 starts a rematch, 1 quits the application, and any other index returns to the
        // main menu.
        if (a_callback.choiceIndex == 0)
        {
            //rematch
            MenuController.Instance.GoToPlay();
        }
        else if (a_callback.choiceIndex == 1)
        {
            //quit game
            Application.Quit();
        }
        else
        {
            // main menu
            MenuController.Instance.GoToHome();
        }
    }
}
//////////////////////////////////////////////////////////////////

public class Context
{
    public Player currentPlayer;
    public List<Player> allPlayers;
    /// <summary>
    /// Incremented by SwitchToNextPlayer each time the turn passes seat 0.
    /// </summary>
    public int turnId;

    public Deck deck;
    public int currentPower;

    public Player winner;
    /// <summary>
    /// Filled by ComputeWinner. These are the players tied on the highest life total.
    /// </summary>
    public List<Player> playersLifePoint = new List<Player>();
    /// <summary>
    /// Filled by ComputeWinner only when there is a life tie. It holds the tied players with the
    /// largest recorded attack total against them.
    /// </summary>
    public List<Player> playersMostKiller = new List<Player>();
    public List<Player> playersMostDamaged = new List<Player>();

    /// <summary>
    /// One entry per attack that ended in a drink or a lost life. Cancelled attacks are not
    /// recorded.
    /// </summary>
    public List<AtkHistory> history = new List<AtkHistory>();
    /// <summary>
    /// Messages queued for a player, shown and removed at that player's next recap.
    /// </summary>
    public List<SpecialHistory> specialHistory = new List<SpecialHistory>();

    public CemeteryL cemetery = new CemeteryL();

    public AtkFinal currentAtk = new AtkFinal();

    /// <summary>
    /// Finds the given player's seat, using the last match or 0 when the player is absent. It then
    /// walks the other seats in order after it and keeps only the living players. For example, with
    /// 4 players and seat 2 given, it visits seats 3, 0 and 1.
    /// </summary>
    public List<Player> GetOtherPlayers(Player a_player)
    {
        int index = 0;
        for (int i = 0; i < allPlayers.Count; i++)
        {
            if (allPlayers[i] == a_player)
            {
                index = i;
            }
        }

        List<Player> result = new List<Player>();
        for (int i = 0; i < allPlayers.Count - 1; i++)
        {
            int tmp = (index + i + 1) % allPlayers.Count;
            if (allPlayers[tmp].isInLife)
            {
                result.Add(allPlayers[tmp]);
            }
        }

        return result;
    }

    public List<Player> GetAllPlayersInLife()
    {
        List<Player> result = new List<Player>();
        foreach (Player player in allPlayers)
        {
            if (player.isInLife)
            {
                result.Add(player);
            }
        }
        return result;
    }

    /// <summary>
    /// Record of one resolved attack. ComputeWinner sums atkAmount, and lifeAmount is the life
    /// lost, which is 0 after a drink.
    /// </summary>
    public class AtkHistory
    {
        public Player attacker;
        public Player target;
        public int atkAmount;
        public int defAmount;
        public int lifeAmount;
        public List<ACard> cards = new List<ACard>();

        public AtkHistory(Player a_attacker, Player a_target, int a_atkAmount, int a_defAmount, int a_lifeAmount, List<ACard> a_cards)
        {
            this.attacker = a_attacker;
            this.target = a_target;
            this.atkAmount = a_atkAmount;
            this.defAmount = a_defAmount;
            this.lifeAmount = a_lifeAmount;
            this.cards = a_cards;
        }
    }
    public class SpecialHistory
    {
        public Player target;
        public String msg = string.Empty;

        public SpecialHistory(Player a_target, String a_msg)
        {
            this.target = a_target;
            this.msg = a_msg;
        }
    }
    /// <summary>
    /// Recap message that also carries the image of a stolen card.
    /// </summary>
    public class SpecialHistorySteal : SpecialHistory
    {
        public Sprite cardStealImage;

        public SpecialHistorySteal(Player a_target, String a_msg, Sprite a_cardStealImage) : base(a_target, a_msg)
        {
            this.cardStealImage = a_cardStealImage;
        }
    }
}

/// <summary>
/// Discard pile where the last card added is the top one. Every change triggers OnCemeteryChanged
/// once per card.
/// </summary>
public class CemeteryL
{

    private List<ACard> _cards = new List<ACard>();
    public int CountCards
    {
        get { return _cards.Count; }
    }

    /// <summary>
    /// Removes and returns the top card. On an empty pile it logs an error and returns null.
    /// </summary>
    public ACard DrawLastCard()
    {
        ACard result = null;
        if (this.CountCards != 0)
        {
            result = _cards[_cards.Count - 1];
            RemoveCard(result);
        }
        else
        {
            Debug.LogError("There is no card in the deck !");
        }
        return result;
    }

    /// <summary>
    /// Returns the top card without removing it, or null when the pile is empty.
    /// </summary>
    public ACard GetLastCard()
    {
        ACard result = null;
        if (this.CountCards != 0)
        {
            result = _cards[_cards.Count - 1];
        }
        return result;
    }

    public bool Contains(ACard a_card)
    {
        return _cards.Contains(a_card);
    }

    public void AddCard(ACard a_card)
    {
        this.AddCards(new List<ACard>(new ACard[] { a_card }));
    }

    public void AddCards(List<ACard> a_cards)
    {
        foreach (ACard card in a_cards)
        {
            // Clearing the owner detaches the card from any player.
            card.owner = null;
            _cards.Add(card);
            InstanceManager<EventManager>.Instance.Trigger(ETrigger.OnCemeteryChanged);
        }
    }

    public void RemoveCard(ACard a_card)
    {
        this.RemoveCards(new List<ACard>(new ACard[] { a_card }));
    }

    public void RemoveCards(List<ACard> a_cards)
    {
        foreach (ACard card in a_cards)
        {
            // The event fires even when the card was not in the pile.
            _cards.Remove(card);
            InstanceManager<EventManager>.Instance.Trigger(ETrigger.OnCemeteryChanged);
        }
    }

    public void Clear()
    {
        // Removes cards from the end one at a time so that listeners get one event per card.
        for (int i = _cards.Count - 1; i >= 0; i--)
        {
            _cards.RemoveAt(i);
            InstanceManager<EventManager>.Instance.Trigger(ETrigger.OnCemeteryChanged);
        }
        _cards.Clear();
    }
}
