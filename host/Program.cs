// The player: builds the scene, runs frames, turns typed commands into clicks and touches, prints the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a session from typed lines. Main passes each line to Command, which splits it into words,
/// runs it through Run, and then calls Settle to run frames. Find turns a name into an active
/// object, and Show prints the scene. _pay chooses which scene Start builds and whether click, type
/// and show go through GUILayout or through the object hierarchy.
/// </summary>
static class Program
{
    /// <summary>
    /// The same text is the error message when a command is unknown or is missing an argument,
    /// because both Arg and Run's default case throw it.
    /// </summary>
    const string help = "commands: show | click NAME | type NAME TEXT | select NAME INDEX | drag NAME TARGET | wait SECONDS | seed N | quit\n"
        + "NAME is an object's name or path (a/b/c); NAME#2 is the second match; ?2 the second face-down card; quote names with spaces.";

    /// <summary>
    /// Set only by Start; read by Click, Type and Run's show case to pick the pay example's
    /// immediate-mode paths.
    /// </summary>
    static bool _pay;

    static int Main(string[] a_args)
    {
        // Points prefs at a file beside the executable before the scene is built, so anything read
        // or written during play uses this file.
        PlayerPrefs.filePath = Path.Combine(AppContext.BaseDirectory, "host.prefs");
        // Only a first argument of exactly "pay" picks the pay example; no argument or any other
        // word builds the game.
        Start(a_args.Length > 0 && a_args[0] == "pay");
        Console.WriteLine(_pay ? "Facebook pay example. " + help : help);

        string line;
        // Stops on an engine quit request, on end of input (ReadLine returns null when a piped
        // script runs out), or when Command returns false for "quit".
        while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null && Command(line))
        {
        }
        // Every way out of the loop reaches this line, so prefs changed during play are written
        // before exit.
        PlayerPrefs.Save(); // Unity writes the prefs when the application quits
        return 0;
    }

    /// <summary>Builds the game's scene, or the pay example's, and lets it start.</summary>
    internal static void Start(bool a_pay)
    {
        _pay = a_pay;
        if (_pay)
            Scene.BuildPay();
        else
            Scene.Build();
        Settle();
    }

    /// <summary>Runs one typed command, then frames until animations settle; false on quit.</summary>
    internal static bool Command(string a_line)
    {
        string line = a_line.Trim();
        // Blank lines and lines starting with '#' are skipped with no echo and no frames, so
        // command scripts can carry their own comments.
        if (line.Length == 0 || line.StartsWith("#"))
            return true;
        // The echo puts each command in the transcript just before its output.
        Console.WriteLine("> " + line);
        // Split returns at least one word here: the line is trimmed and non-empty, and even a lone
        // pair of quotes gives one empty word.
        List<string> words = Split(line);
        if (words[0] == "quit")
            return false;
        try
        {
            Run(words);
        }
        catch (ArgumentException e)
        {
            // Unknown commands, missing arguments and names Find can't resolve raise
            // ArgumentException; it is printed after "??" and the session goes on.
            Console.WriteLine("  ?? " + e.Message);
        }
        // Frames still run after a failed command, so every command leaves the game advanced by
        // the same rule.
        Settle();
        return true;
    }

    /// <summary>Runs frames until nothing waits (at least one second, for the moves that wait on frames; at most ten).</summary>
    static void Settle()
    {
        // At most 600 frames, ten seconds at 60 per second. Settled is only checked from frame 60
        // on, so if the game settles at frame 10 the loop still runs 61 frames.
        for (int i = 0; i < 600 && !EngineLoop.quitRequested; i++)
        {
            EngineLoop.Frame();
            if (i >= 60 && EngineLoop.Settled)
                break;
        }
    }

    /// <summary>
    /// Spaces outside quotes separate words, and quote marks only toggle that. So `"a b"c` gives
    /// one word `a bc`, runs of spaces give no empty words, and an unclosed quote runs to the end
    /// of the line.
    /// </summary>
    static List<string> Split(string a_line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in a_line)
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted)
            {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    /// <summary>
    /// Turns a missing argument into the help message instead of an index error.
    /// </summary>
    static string Arg(List<string> a_words, int a_index)
    {
        if (a_words.Count <= a_index)
            throw new ArgumentException(help);
        return a_words[a_index];
    }

    static void Run(List<string> a_words)
    {
        switch (a_words[0])
        {
            case "show":
                if (_pay) ShowPay(); else Show();
                break;
            case "click":
                // The rest of the line is rejoined, so an unquoted name with single spaces still
                // works; spaces inside it collapse to one.
                Click(string.Join(" ", a_words.Skip(1)));
                break;
            case "type":
                // The text is every word after the name, joined by single spaces; quote it to keep
                // repeated spaces.
                Type(Arg(a_words, 1), string.Join(" ", a_words.Skip(2)));
                break;
            case "select":
                Dropdown d = Find(Arg(a_words, 1)).GetComponent<Dropdown>() ?? throw new ArgumentException("not a dropdown");
                // The index is read inside Deliver, so a missing or bad index there is logged like
                // a game error and not printed after "??".
                Deliver(() => d.value = int.Parse(Arg(a_words, 2)));
                break;
            case "drag":
                Drag(Find(Arg(a_words, 1)), Find(Arg(a_words, 2)));
                break;
            case "seed":
                // Reseeding Unity's random generator lets a script replay the same deals.
                UnityEngine.Random.InitState(int.Parse(Arg(a_words, 1)));
                break;
            case "wait":
                // Seconds become frames at 60 per second, parsed the same in every locale; 0.5
                // gives 30 frames, and 0.01 truncates to none. Command still calls Settle
                // afterwards.
                int frames = (int)(float.Parse(Arg(a_words, 1), System.Globalization.CultureInfo.InvariantCulture) * 60);
                for (int i = 0; i < frames && !EngineLoop.quitRequested; i++)
                    EngineLoop.Frame();
                break;
            default:
                throw new ArgumentException(help);
        }
    }

    /// <summary>Calls into the game as Unity's event system would: an exception is logged, play goes on.</summary>
    static void Deliver(Action a_action)
    {
        try
        {
            a_action();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    // ---- commands ----

    static void Click(string a_name)
    {
        if (_pay)
        {
            // The pay example draws immediate-mode GUI, so a control is pressed by its label
            // through GUILayout, not found in the hierarchy.
            GUILayout.Press(a_name);
            return;
        }
        GameObject go = Find(a_name);
        Button b = go.GetComponent<Button>();
        if (b != null)
        {
            // A disabled or non-interactable button is refused, since a real tap would not fire
            // it.
            if (!b.interactable || !b.enabled)
                throw new ArgumentException(a_name + " can't be pressed");
            // onClick fires at once with no frame in between; the frames come from the Settle that
            // follows.
            Deliver(b.onClick.Invoke);
            return;
        }
        // Objects without a UI Button, such as 3D buttons and cards, get a simulated tap: one
        // Began frame and one Ended frame at the same point, then the touch is cleared so later
        // frames see no finger.
        Vector2 p = ScreenPoint(go);
        Touch(p, TouchPhase.Began);
        Touch(p, TouchPhase.Ended);
        Input.ClearTouch();
    }

    static void Type(string a_name, string a_text)
    {
        if (_pay)
        {
            GUILayout.Type(a_name, a_text);
            return;
        }
        InputField f = Find(a_name).GetComponent<InputField>() ?? throw new ArgumentException("not an input field");
        // The field's text is set before onEndEdit, so handlers that read the field or the
        // argument see the same value.
        f.text = a_text;
        Deliver(() => f.onEndEdit.Invoke(a_text));
    }

    static void Drag(GameObject a_from, GameObject a_to)
    {
        // Twelve frames in all: Began at the start, ten Moved steps along the straight line, then
        // Ended at the target. From (0,0) to (100,50) the moves are (10,5), (20,10) … (100,50), so
        // the last move already sits on the target.
        Vector2 from = ScreenPoint(a_from), to = ScreenPoint(a_to);
        Touch(from, TouchPhase.Began);
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
            Touch(from + (to - from) * ((float)i / steps), TouchPhase.Moved);
        Touch(to, TouchPhase.Ended);
        Input.ClearTouch();
    }

    static void Touch(Vector2 a_position, TouchPhase a_phase)
    {
        // Each touch state is held for exactly one frame.
        Input.SetTouch(a_position, a_phase);
        EngineLoop.Frame();
    }

    /// <summary>Where an object is on the screen: its collider's centre, else its position.</summary>
    static Vector2 ScreenPoint(GameObject a_go)
    {
        Vector3 world = a_go.transform.position;
        BoxCollider box = a_go.GetComponent<BoxCollider>();
        // The collider's centre is in local space; TransformPoint puts it in world space so a tap
        // lands on the hit area and not the pivot.
        if (box != null)
            world = a_go.transform.TransformPoint(box.center);
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // Screen depth is dropped; only x and y feed the touch input.
        return new Vector2(p.x, p.y);
    }

    // ---- lookup ----

    /// <summary>The live, active objects in hierarchy order.</summary>
    static List<GameObject> Active()
    {
        var list = new List<GameObject>();
        void Walk(Transform t)
        {
            // Checking activeSelf before descending leaves out a whole subtree when any ancestor
            // is inactive.
            if (!t.gameObject.activeSelf)
                return;
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                Walk(t.GetChild(i));
        }
        foreach (GameObject root in EngineLoop.Roots())
            Walk(root.transform);
        return list;
    }

    static bool PathEndsWith(GameObject a_go, string[] a_parts)
    {
        Transform t = a_go.transform;
        // Compares the last part with the object's name, then each earlier part with the next
        // parent up. So "a/b" matches any object b whose parent is a, wherever it sits, and a path
        // longer than the chain of ancestors fails.
        for (int i = a_parts.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.gameObject.name != a_parts[i])
                return false;
        }
        return true;
    }

    /// <summary>The active object named (or whose path ends with) a_name; "name#2" is the second.</summary>
    static GameObject Find(string a_name)
    {
        // "?N" takes the Nth card (1-based) of the viewer row, the same numbering Card prints for
        // face-down cards. When it is out of range or there is no GameUI, the text falls through
        // to the ordinary name lookup.
        if (a_name.StartsWith("?") && int.TryParse(a_name.Substring(1), out int place) && GameUI.Instance != null
            && place >= 1 && place <= GameUI.Instance.viewerSelector._cards.Count)
            return GameUI.Instance.viewerSelector._cards[place - 1].gameObject;
        int index = 1;
        // Requiring hash > 0 keeps a name that starts with '#' literal, and a suffix that is not a
        // number stays part of the name.
        int hash = a_name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(a_name.Substring(hash + 1), out int n))
        {
            index = n;
            a_name = a_name.Substring(0, hash);
        }
        string[] parts = a_name.Split('/');
        // Matches come in hierarchy order, the same order Show uses to number duplicates, so a
        // printed "Ok#2" finds the same object.
        List<GameObject> found = Active().FindAll(x => PathEndsWith(x, parts));
        if (found.Count < index)
            throw new ArgumentException("no active object " + a_name + (index > 1 ? "#" + index : ""));
        return found[index - 1];
    }

    // ---- show ----

    static void ShowPay()
    {
        // Prints the lines GUILayout recorded while drawing, not the hierarchy.
        foreach (string line in GUILayout.shown)
            Console.WriteLine("  " + line);
    }

    /// <summary>
    /// Built anew by each Show; Ref falls back to the plain name for objects not in it.
    /// </summary>
    static Dictionary<GameObject, string> _refs;
    static StringBuilder _out;

    /// <summary>Prints the active screens and what they hold, then the cards on the table.</summary>
    static void Show()
    {
        List<GameObject> active = Active();
        _refs = new Dictionary<GameObject, string>();
        var counts = new Dictionary<string, int>();
        foreach (GameObject go in active)
            counts[go.name] = counts.TryGetValue(go.name, out int c) ? c + 1 : 1;
        var seen = new Dictionary<string, int>();
        foreach (GameObject go in active)
        {
            seen[go.name] = seen.TryGetValue(go.name, out int k) ? k + 1 : 1;
            // Only repeated names get numbers, in hierarchy order: three objects named Ok print as
            // Ok#1, Ok#2, Ok#3, and a unique name stays plain.
            _refs[go] = counts[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name;
        }

        _out = new StringBuilder();
        // Cleared so labels consumed by the last Show don't hide objects this time.
        _used.Clear();
        foreach (GameObject root in EngineLoop.Roots())
            ShowObject(root, 0);
        ShowCards(active);
        Console.Write(_out.ToString());
    }

    static string Ref(GameObject a_go) => _refs.TryGetValue(a_go, out string r) ? r : a_go.name;

    /// <summary>
    /// Newlines are escaped so each item stays on one output line.
    /// </summary>
    static string Quote(string a_text) => "\"" + a_text.Replace("\n", "\\n") + "\"";

    /// <summary>
    /// Two spaces of indent per depth level, plus two, so everything sits under the echoed command.
    /// </summary>
    static void Line(int a_depth, string a_text) => _out.Append(new string(' ', 2 * a_depth + 2)).Append(a_text).Append('\n');

    static string TextOf(GameObject a_go)
    {
        Text t = a_go.GetComponent<Text>();
        if (t != null) return t.text;
        TextMeshPro tmp = a_go.GetComponent<TextMeshPro>();
        // Null means the object has no text component at all, which Label treats differently from
        // empty text.
        return tmp != null ? tmp.text : null;
    }

    /// <summary>The label of a button: its own text or its children's.</summary>
    static string Label(GameObject a_go, HashSet<GameObject> a_used)
    {
        var parts = new List<string>();
        string own = TextOf(a_go);
        if (!string.IsNullOrEmpty(own)) parts.Add(own);
        for (int i = 0; i < a_go.transform.childCount; i++)
        {
            GameObject child = a_go.transform.GetChild(i).gameObject;
            // Inactive children are ignored.
            string text = child.activeSelf ? TextOf(child) : null;
            if (text != null)
            {
                // A child counts as used even when its text is empty, so it isn't printed as its
                // own blank text line.
                a_used.Add(child);
                if (text.Length > 0) parts.Add(text);
            }
        }
        return parts.Count > 0 ? " " + Quote(string.Join(" / ", parts)) : "";
    }

    /// <summary>
    /// A label child is added when its parent is described and removed when ShowObject reaches it.
    /// This works because a parent's Describe always runs before its children are walked.
    /// </summary>
    static readonly HashSet<GameObject> _used = new HashSet<GameObject>();

    static void ShowObject(GameObject a_go, int a_depth)
    {
        // Cards are left out of the tree because ShowCards lists them separately.
        if (!a_go.activeSelf || a_go.name == "(tmp) Blocker" || a_go.GetComponent<CardUI>() != null)
            return;
        // A screen prints a header, and its contents are indented one level deeper.
        if (a_go.GetComponent<AScreenController>() != null || a_go.GetComponent<AScreen>() != null)
        {
            Line(a_depth, "== " + Ref(a_go) + " ==");
            a_depth++;
        }
        if (!_used.Remove(a_go))
        {
            string what = Describe(a_go);
            if (what != null)
                Line(a_depth, what);
        }
        // A panel's contents are already summed up by Describe, so its children are not walked.
        if (a_go.GetComponent<AHandUI>() != null)
            return;
        for (int i = 0; i < a_go.transform.childCount; i++)
            ShowObject(a_go.transform.GetChild(i).gameObject, a_depth);
    }

    static string Describe(GameObject a_go)
    {
        string r = Ref(a_go);
        AHandUI panel = a_go.GetComponent<AHandUI>();
        if (panel != null)
        {
            var texts = a_go.GetComponentsInChildren<TextMeshPro>(false).Where(x => x.text.Length > 0).Select(x => x.text);
            Button3D b = a_go.GetComponentInChildren<Button3D>(false);
            // The panel's state comes from its "_state" field, read by Scene.Get.
            string state = Scene.Get(panel, "_state").ToString();
            return "panel " + r + ": " + string.Join(" | ", texts) + " [" + state + "]" + (b != null ? " " + Pressable(b) : "");
        }
        Button button = a_go.GetComponent<Button>();
        Slider slider = a_go.GetComponent<Slider>();
        // Slider is tested before Button, so an object with both prints its value with a click
        // hint.
        if (slider != null)
            return "slider " + r + " = " + slider.value.ToString("0.00") + Label(a_go, _used) + (button != null ? " (tap: click " + r + ")" : "");
        if (button != null)
            return "button " + r + Label(a_go, _used) + (button.interactable ? "" : " (disabled)");
        Button3D b3 = a_go.GetComponent<Button3D>();
        if (b3 != null)
            return "button " + r + Label(a_go, _used) + " " + Pressable(b3);
        InputField field = a_go.GetComponent<InputField>();
        if (field != null)
            return "input " + r + " = " + Quote(field.text);
        Dropdown drop = a_go.GetComponent<Dropdown>();
        if (drop != null)
            return "dropdown " + r + " = " + drop.value + " (" + string.Join(", ", drop.options.Select((o, i) => i + ":" + o.text)) + ")";
        string text = TextOf(a_go);
        if (!string.IsNullOrEmpty(text))
            return "text " + r + ": " + Quote(text);
        Image image = a_go.GetComponent<Image>();
        if (image != null && image.sprite != null && !string.IsNullOrEmpty(image.sprite.name))
            return "image " + r + ": " + image.sprite.name;
        if (a_go.GetComponent<DragNDrop>() != null || a_go.GetComponent<Draggable>() != null)
        {
            Vector2 p = ScreenPoint(a_go);
            return "draggable " + r + " at " + (int)p.x + "," + (int)p.y;
        }
        // A drop zone is listed only while it accepts drops.
        if (a_go.GetComponent<DropZone>() != null && a_go.GetComponent<DropZone>().isDroppable)
            return "drop zone " + r;
        return null;
    }

    /// <summary>Whether a tap at the 3D button's place reaches it.</summary>
    static string Pressable(Button3D a_button)
    {
        Vector2 p = ScreenPoint(a_button.gameObject);
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(p.x, p.y, 0));
        // A ray is cast from the button's own screen point. If the first collider hit belongs to
        // this button or one of its children, a click will reach it; any nearer object, or no hit
        // at all, counts as covered.
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            Button3D b = hit.collider.gameObject.GetComponent<Button3D>() ?? hit.collider.gameObject.GetComponentInParent<Button3D>();
            if (b == a_button)
                return "(click " + Ref(a_button.gameObject) + ")";
        }
        return "(covered)";
    }

    static string Card(CardUI a_card)
    {
        // A face-down card to pick is named by its place in the row (?1, ?2...), not by what it is.
        int rowIndex = GameUI.Instance.viewerSelector._cards.IndexOf(a_card);
        // A card in the viewer row lying at exactly 180 degrees around z is hidden and shown only
        // by its place, matching the "?N" form Find accepts.
        if (rowIndex >= 0 && a_card.objectiveRotation.z == 180f)
            return "?" + (rowIndex + 1) + " [face down]";
        var s = new StringBuilder(Ref(a_card.gameObject));
        // Special cards, and cards with a negative value, print no value.
        if (a_card.card != null && a_card.card.value >= 0 && !(a_card.card is ACardSpecial))
            s.Append(" (").Append(a_card.card.value).Append(')');
        if (!a_card.canBeDragged)
            s.Append(" [locked]");
        // Linked cards are appended recursively after " + ".
        foreach (CardUI child in a_card.LinkedChilds)
            s.Append(" + ").Append(Card(child));
        return s.ToString();
    }

    static void ShowCards(List<GameObject> a_active)
    {
        // Only cards on active objects are shown; with none, or without GameUI, nothing is
        // printed.
        var cards = a_active.Select(x => x.GetComponent<CardUI>()).Where(x => x != null).ToList();
        if (cards.Count == 0 || GameUI.Instance == null)
            return;
        var listed = new HashSet<CardUI>();
        void Group(string a_title, IEnumerable<CardUI> a_cards)
        {
            // Keeps the collection's order and only the active cards. The cards and their linked
            // children are marked as listed so "other cards" leaves them out; a card held in two
            // collections is printed under each.
            var shown = a_cards.Where(x => x != null && cards.Contains(x)).ToList();
            foreach (CardUI c in shown)
            {
                listed.Add(c);
                listed.UnionWith(c.LinkedChilds);
            }
            if (shown.Count > 0)
                Line(0, a_title + ": " + string.Join(", ", shown.Select(Card)));
        }
        GameUI ui = GameUI.Instance;
        Group("hand", ui.hand._cards);
        Group("drop zone", ui.dropZone._cards);
        Group("cards to pick", ui.viewerSelector._cards);
        Group("picked", ui.viewerSelector._cardsSelected);
        Group("zoomed", ui.zoomer.cardsZoomed);
        // The discard pile is a single card view, shown only while its object is active.
        Group("cemetery", new[] { ui.cemetery.pileModel });
        Group("other cards", cards.Where(x => !listed.Contains(x)).ToList());
    }
}
