/*
 * Gathers the scene's game screens and board objects behind one static GameUI instance, so other
 * code reaches them through GameUI.Instance. ChoiceConfig pairs a UnityAction with the text shown
 * for it. Resetting is split into three calls: ResetScreen re-initialises every screen,
 * ResetGameElements clears the shared board pieces, and ResetCards clears the active hand and the
 * card objects.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChoiceConfig {
    public ChoiceConfig(UnityAction a_callback, string a_text) {
        callback = a_callback;
        text     = a_text;
    }

    public UnityAction callback;
    public string      text;
}

public class GameUI : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it stays null until a GameUI has woken.
    /// </summary>
    public static GameUI Instance = null;

    [Header("Screens")]
    public ScreenPlayerTurn          playerTurn;
    public ScreenSelectCardsAtk      selectCardAtk;
    public ScreenAtkDisplayDef       displayDef;
    public ScreenChoices             noCardDef;
    public ScreenChoices             selectDef;
    public ScreenSelectCardsDef      selectCardsDef;
    public ScreenChoices             defCanceledAtk;
    public ScreenChoices             playerIsDrinking;
    public ScreenPlayerIsDead        playerIsDead;
    public ScreenGameIsFinished      gameIsFinished;
    public ScreenDrawCard            drawCard;
    public ScreenDiscardCard         discardCards;
    public ScreenSelectCardsSpecial  selectCardSpecial;
    public ScreenChoices             playerIsSleeping;
    public ScreenChoices             playerHasEpimidy;
    public ScreenChoices             playerIsDrinkingWater;
    public ScreenChoices             mirror;
    public ScreenChoices             playerGiveAFullDrink;
    public ScreenRecap               recap;
    public ScreenChoices             firstScreen;
    public ScreenChoices             withoutDrinkingAtkTooStrong;
    public ScreenChoices             withoutDrinkingAtkCanceled;
    public ScreenNewCountry          newCountries;
    public ScreenChoices             lastTurn;
    public ScreenChoices             cantPlayAnyCards;

    [Header("Board elements")]
    public GameObject    returnBtn;
    public Hand          hand;
    public HandSecond    hands;
    public ZoomerUI      zoomer;
    public DropZoneUI    dropZone;
    public CardsManager  cardsManager;
    public Cemetery      cemetery;
    public DrawingBoard  drawingBoard;
    public CardsViewerSelector viewerSelector;
    public Billboard     billboard;

    /// <summary>
    /// The first GameUI to wake becomes the instance; a later one removes its own GameUI component
    /// with DestroyImmediate, which leaves its GameObject in place.
    /// </summary>
    void Awake() {
        if (Instance == null) {
            Instance = this;
        } else if (Instance != this) {
            DestroyImmediate(this);
        }
    }

    public void ResetScreen() {
        // Passing true includes inactive children, so hidden screens are initialised too.
        AScreen[] screens = GetComponentsInChildren<AScreen>(true);

        foreach (AScreen screen in screens) {
            screen.Init();
        }
    }

    /// <summary>
    /// The primary hand is left alone here; ResetCards resets it.
    /// </summary>
    public void ResetGameElements() {
        hands.     Reset();
        zoomer.    Reset();
        dropZone.  Reset();
        cemetery.  Reset();
        billboard. Reset();
    }

    public void ResetCards() {
        hand.Reset();
        cardsManager.Reset();
    }
}
