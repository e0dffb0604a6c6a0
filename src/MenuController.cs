/*
 * Central navigation hub. Awake claims the static Instance, collects every AScreenController under
 * this object and hides them all; screens are then shown by type through GoTo. Navigation keeps a
 * history stack. A plain GoTo hides the current top and pushes the new screen, while a stacked
 * GoTo pushes over the top and leaves it visible. Back pops the top and reactivates the one below.
 * The hub also owns the players list that HomeController edits, and passes it to the game when
 * play starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance = null;



    public AudioPlayer player;
    internal List<PlayerConfig> players = new List<PlayerConfig>();
    public Game game;
    [SerializeField] private GameObject tutoDrink;
    private GameObject shineSpakles;

    private List<AScreenController> screenControllers = new List<AScreenController>();
    private List<AScreenController> _history = new List<AScreenController>();



    /// <summary>
    /// The first instance wins. A duplicate destroys only this component, not its GameObject, and
    /// returns before any setup runs.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            DestroyImmediate(this);
            return;
        }
        player.Play(false);

        // Passing true includes inactive children, so screens disabled in the scene are still
        // found. Each one is then deactivated so only GoTo decides what is visible.
        foreach (AScreenController controller in GetComponentsInChildren<AScreenController>(true))
        {
            screenControllers.Add(controller);
            controller.gameObject.SetActive(false);
        }

        tutoDrink.SetActive(false);


        // The warning screen is the first entry pushed onto the history.
        GoToWarningAlcool();
    }

    /// <summary>
    /// Registers the first child screen of type T, including inactive ones; if none is found it
    /// logs a warning and registers nothing.
    /// </summary>
    void AddScreen<T>() where T : AScreenController
    {
        T instance = GetComponentInChildren<T>(true);

        if (instance == null)
        {
            Debug.LogWarning("Can't find screen of type " + typeof(T));
            return;
        }

        screenControllers.Add(instance);
    }

    public void GoToWarningAlcool() => GoTo<WarningAlcoolController>();

    public void GoToHome()
    {
        GoTo<HomeController>();
        // "Shine" is looked up by name each time home is shown. OpenTutoDrink and CloseTutoDrink
        // use this reference, so they depend on GoToHome having run first.
        shineSpakles = GameObject.Find("Shine");
        GameUI.Instance.returnBtn.SetActive(false);
        foreach (ScreenSelectCardsAtk item in ScreenSelectCardsAtk.list)
        {
            item.gameObject.SetActive(false);
        }
        foreach (ScreenSelectCardsDef item in ScreenSelectCardsDef.list)
        {
            item.gameObject.SetActive(false);
        }
        foreach (ScreenSelectCardsSpecial item in ScreenSelectCardsSpecial.list)
        {
            item.gameObject.SetActive(false);
        }
        foreach (ScreenChoices item in ScreenChoices.list)
        {
            item.gameObject.SetActive(false);
        }
        player.Play(false);
    }

    public void GoToTuto() => GoTo<TutoController>();

    public void OpenTutoDrink()
    {
        tutoDrink.SetActive(true);
        shineSpakles.SetActive(false);
    }
    public void CloseTutoDrink()
    {
        tutoDrink.SetActive(false);
        shineSpakles.SetActive(true);
    }

    /// <summary>
    /// Fills the market screen's text and product before it is shown. It is pushed stacked, so the
    /// calling screen stays visible underneath.
    /// </summary>
    public void GoToBuyPack(int packID)
    {
        GetScreen<PackMarketController>().Fill(packID);
        GoToPackMarket();
    }

    public void GoToPack() => GoTo<PacksController>();

    public void GoToPause() => GoTo<PauseController>();

    public void GoToPackDetail() => GoTo<PackDetailController>(true);
    public void GoToPackMarket() => GoTo<PackMarketController>(true);

    public void GoToMode() => GoTo<ModeController>(true);

    public void GoToPlayerDisplay() => GoTo<PlayerDisplayController>();

    public void GoToTutoTarget() => GoTo<TutoTargetController>();
    /// <summary>
    /// Matches the exact runtime type, so subclasses of T are not returned; returns null when
    /// nothing matches.
    /// </summary>
    public T GetScreen<T>() where T : AScreenController
    {
        foreach (var item in screenControllers)
        {
            if (item.GetType() == typeof(T))
            {
                return item as T;
            }
        }
        return null;
    }

    public void GoToPlay()
    {
        // Empties the history so no menu screen stays active while the game runs.
        Reset();
        game.StartGame(players);
        player.Stop(true, 3f);
    }

    public void HideCurrent()
    {
        Back();
    }

    /// <summary>
    /// Captures the count first because each Back shrinks _history. Each intermediate screen is
    /// briefly re-enabled and then disabled, so its OnEnable and OnDisable hooks run.
    /// </summary>
    void Reset()
    {
        int max = _history.Count;
        for (int i = 0; i < max; i++)
        {
            Back();
        }
    }

    /// <summary>
    /// With history [Warning, Home, Pack], Back hides and removes Pack, then shows Home. An empty
    /// history does nothing.
    /// </summary>
    void Back()
    {
        if (_history.Count > 0)
        {
            _history[_history.Count - 1].gameObject.SetActive(false);
            _history.RemoveAt(_history.Count - 1);
        }

        if (_history.Count > 0)
        {
            _history[_history.Count - 1].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A plain call hides the top but leaves it in history, so Back can return to it. Every
    /// registered screen of exactly type T is pushed, even one already in history. If none matches,
    /// the old top is already hidden and nothing is shown.
    /// </summary>
    void GoTo<T>(bool a_isStack = false) where T : AScreenController
    {
        if (!a_isStack)
        {
            if (_history.Count > 0)
            {
                _history[_history.Count - 1].gameObject.SetActive(false);
            }
        }

        foreach (var item in screenControllers)
        {
            if (item.GetType() == typeof(T))
            {
                _history.Add(item);
                item.gameObject.SetActive(true);
            }
        }

    }
}
