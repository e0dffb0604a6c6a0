/*
 * Builds the player-list screen. Each time the screen is enabled it clears the widget container.
 * On the first enable it creates the starting players; on later enables it redraws the players
 * already held in MenuController.Instance.players. That shared list is the source of truth: one
 * widget is spawned per entry, and the widget calls back here when a player is edited or removed.
 * Every add, remove or edit rewrites PlayerPrefs keys indexed by list position, plus
 * "playerCount". A later session's first enable rebuilds players by reading those indexed keys
 * back through OnAddPlayer. OnPlay moves on to the pack screen only once the minimum player count
 * is met.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HomeController : AScreenController
{
    /// <summary>
    /// Format templates where {0} is the player's position in the shared list; index 2 gives
    /// "player2Name" and "player2IsDrinking".
    /// </summary>
    static readonly string keyPlayerName = "player{0}Name";
    static readonly string keyPlayerIsDrinking = "player{0}IsDrinking";



    public PlayerWidget playerModel;
    public Transform playersLocator;
    public ScrollRect rect;
    public IntReference startPlayerCount;
    public IntReference minCountPlayer;
    public List<string> playerNamePool = new List<string>();
    [SerializeField] private GameObject languageButton;

	/// <summary>
	/// Set on the first enable so the saved-player restore runs once per component lifetime; later
	/// enables only redraw the existing list.
	/// </summary>
	private bool _isInit;



    public override void OnEnable()
    {
        base.OnEnable();
        languageButton.SetActive(true);

        // Walks backwards because DestroyImmediate removes each child at once, shifting the
        // indices of the children after it.
        for (int i = playersLocator.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(playersLocator.GetChild(i).gameObject);
        }

        if (!_isInit)
        {
            _isInit = true;


            // Uses the count saved by SerializePlayers, or startPlayerCount if none is saved, then
            // raises it to the minimum; a saved 1 with a minimum of 3 gives 3 players.
            int count = PlayerPrefs.GetInt("playerCount", startPlayerCount.Value);

            if (count < minCountPlayer.Value)
            {
                count = minCountPlayer.Value;
            }

            // Each OnAddPlayer call reads the saved name and drinking flag for the next index, so
            // saved players come back in order; OnAddPlayer ignores calls beyond eight players.
            for (int i = 0; i < count; i++)
            {
                OnAddPlayer();
            }
        }
        else
        {
            foreach (PlayerConfig player in MenuController.Instance.players)
            {
                DisplayPlayer(player);
            }
        }
    }

    /// <summary>
    /// Parents the copy with worldPositionStays false so it keeps its local layout. It then wires
    /// the edit and remove callbacks before filling in the player.
    /// </summary>
    private void DisplayPlayer(PlayerConfig a_player)
    {
        GameObject item = Instantiate(playerModel.gameObject);
        item.transform.SetParent(playersLocator, false);

        PlayerWidget widget = item.GetComponent<PlayerWidget>();

        widget.onValueChanged = OnPlayerValueChanged;
        widget.onRemove = OnRemovePlayer;
        widget.Fill(a_player);
    }

    public void OnAddPlayer()
    {
        // Hard cap of eight players; extra calls return without changing anything.
        if (MenuController.Instance.players.Count >= 8)
        {
            return;
        }

        // Shuffle reorders playerNamePool itself and returns that same list, so the pool's order
        // changes on every add.
        List<string> shuffleList = Shuffle(playerNamePool);
        List<string> nameAlreadyUsed = new List<string>();

        foreach (PlayerConfig player in MenuController.Instance.players)
        {
            nameAlreadyUsed.Add(player.name);
        }


        // Picks the first shuffled name that no current player uses. When every pool name is
        // taken, Find returns null and the fallback reuses the first shuffled name.
        string playerName = shuffleList.Find(x => !nameAlreadyUsed.Contains(x));

        if (string.IsNullOrEmpty(playerName))
        {
            playerName = shuffleList[0];
        }


        // The index is the current count, which is the slot the new player will occupy. Any saved
        // name and flag for that slot override the random name and the default of true. The flag
        // string was written by bool.ToString in SerializePlayers.
        PlayerConfig _cfg = new PlayerConfig(


            PlayerPrefs.GetString(string.Format(keyPlayerName, MenuController.Instance.players.Count), playerName),
            bool.Parse(PlayerPrefs.GetString(string.Format(keyPlayerIsDrinking, MenuController.Instance.players.Count), bool.TrueString)));

        MenuController.Instance.players.Add(_cfg);
        DisplayPlayer(_cfg);
        SerializePlayers();
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: each position i swaps with a random index in [i, count),
    /// since the int Range excludes its maximum. The loop stops before the last slot, which has
    /// nothing left to swap with. An empty or one-item list is left unchanged.
    /// </summary>
    public static List<T> Shuffle<T>(List<T> a_data)
    {
        int _count = a_data.Count;
        int last = _count - 1;
        for (int i = 0; i < last; ++i)
        {
            int r = UnityEngine.Random.Range(i, _count);
            T tmp = a_data[i];
            a_data[i] = a_data[r];
            a_data[r] = tmp;
        }
        return a_data;
    }

    public void OnRemovePlayer(PlayerWidget a_widget)
    {
        // Deletes the keys at the highest index because SerializePlayers rewrites only the
        // shifted-down survivors. With four players, removing the second deletes the index-3 keys
        // and rewrites the other three at indices 0 to 2.
        PlayerPrefs.DeleteKey(string.Format(keyPlayerName, MenuController.Instance.players.Count - 1));
        PlayerPrefs.DeleteKey(string.Format(keyPlayerIsDrinking, MenuController.Instance.players.Count - 1));
        MenuController.Instance.players.Remove(a_widget.player);
        DestroyImmediate(a_widget.gameObject);
        SerializePlayers();
    }

    /// <summary>
    /// Only this path calls PlayerPrefs.Save here; adds and removals write keys without saving.
    /// </summary>
    public void OnPlayerValueChanged()
    {
        SerializePlayers();
        PlayerPrefs.Save();
    }

    void SerializePlayers()
    {
        PlayerPrefs.SetInt("playerCount", MenuController.Instance.players.Count);
        for (int i = 0; i < MenuController.Instance.players.Count; i++)
        {
            PlayerPrefs.SetString(string.Format(keyPlayerName, i), MenuController.Instance.players[i].name);
            PlayerPrefs.SetString(string.Format(keyPlayerIsDrinking, i), MenuController.Instance.players[i].isDrinking.ToString());
        }
    }

    /// <summary>
    /// Same minimum that the first enable enforces when creating players.
    /// </summary>
    public void OnPlay()
    {
        if (MenuController.Instance.players.Count < minCountPlayer.Value)
        {
            return;
        }
        MenuController.Instance.GoToPack();
    }

    /// <summary>
    /// Hides the language button that OnEnable shows.
    /// </summary>
    void OnDisable()
    {
        languageButton.SetActive(false);
    }
}
