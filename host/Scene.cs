// The scene and the prefabs that Unity's editor would hold, built in code.
// Split: Scene.cs (Build and the shared helpers), Scene.Menus.cs (menus, managers, camera, pay scene),
// Scene.Game.cs (Game, decks, cards, countries, GameUI and its board).
// Shared statics, all set before BuildGame runs: root (the inactive root while building), systems
// (camera, audio and language managers), uiRoot (the menus' canvas), boardRoot (parent for 3D board
// objects), menu (the MenuController, its object made empty here and filled in BuildMenus), the
// pack/mode BoolVariables that the menus toggle and Game reads, and Event(name) for GameEvents by
// name (menus use "onPackChanged", "onModeChanged").
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scene
{
    /// <summary>The scene's root, inactive while the fields are set.</summary>
    public static GameObject root;
    /// <summary>Camera and managers, first under the root so they wake first.</summary>
    public static GameObject systems;
    /// <summary>Parent of the 2D screens (the canvas).</summary>
    public static GameObject uiRoot;
    /// <summary>Parent of the 3D objects on the table.</summary>
    public static GameObject boardRoot;
    /// <summary>The GameEvent assets, by name (made with Event(name)).</summary>
    public static readonly Dictionary<string, GameEvent> events = new Dictionary<string, GameEvent>();
    /// <summary>The menus' controller (made in Build, filled in BuildMenus).</summary>
    public static MenuController menu;
    /// <summary>Pack toggles: normal cards (pack 1), extension cards (pack 2), countries (pack 3); survivor mode.</summary>
    public static BoolVariable packNormal, packCards, packCountry, modeSurvivor;

    static Sprite _blank;

    /// <summary>Builds the whole game scene and activates it.</summary>
    public static void Build()
    {
        events.Clear();
        root = new GameObject("Scene");
        root.SetActive(false);
        systems = Obj("Systems", root);
        uiRoot = Obj("Canvas", root);
        boardRoot = Obj("Board", root);
        packNormal = Asset<BoolVariable>("isPackNormalEnabled");
        packCards = Asset<BoolVariable>("isPackCardsEnabled");
        packCountry = Asset<BoolVariable>("isPackCountryEnabled");
        modeSurvivor = Asset<BoolVariable>("isModeSurvivorEnabled");
        menu = New<MenuController>("Menus", uiRoot);
        BuildManagers();
        BuildGame();
        BuildMenus();
        root.SetActive(true);
    }

    // ---- shared helpers ----

    public static GameObject Obj(string a_name, GameObject a_parent = null)
    {
        var go = new GameObject(a_name);
        if (a_parent != null)
            go.transform.SetParent(a_parent.transform, false);
        return go;
    }

    public static GameObject Obj(string a_name, GameObject a_parent, Vector3 a_localPosition)
    {
        var go = Obj(a_name, a_parent);
        go.transform.localPosition = a_localPosition;
        return go;
    }

    public static T Add<T>(GameObject a_go) where T : Component
    {
        return a_go.AddComponent<T>();
    }

    /// <summary>A new object with one component.</summary>
    public static T New<T>(string a_name, GameObject a_parent = null) where T : Component
    {
        return Obj(a_name, a_parent).AddComponent<T>();
    }

    /// <summary>Sets a field (public or private, up the type chain) or a property by reflection.</summary>
    public static void Set(object a_target, string a_field, object a_value)
    {
        for (Type t = a_target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(a_field, flags);
            if (f != null)
            {
                f.SetValue(f.IsStatic ? null : a_target, a_value);
                return;
            }
            PropertyInfo p = t.GetProperty(a_field, flags);
            if (p != null && p.CanWrite)
            {
                p.SetValue(a_target, a_value);
                return;
            }
        }
        throw new MissingMemberException(a_target.GetType().Name, a_field);
    }

    /// <summary>Reads a field or property by reflection (public or private, up the type chain).</summary>
    public static object Get(object a_target, string a_field)
    {
        for (Type t = a_target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            FieldInfo f = t.GetField(a_field, flags);
            if (f != null)
                return f.GetValue(a_target);
            PropertyInfo p = t.GetProperty(a_field, flags);
            if (p != null && p.CanRead)
                return p.GetValue(a_target);
        }
        throw new MissingMemberException(a_target.GetType().Name, a_field);
    }

    /// <summary>A model outside the scene (an asset), found and updated only once instantiated.</summary>
    public static GameObject Prefab(string a_name)
    {
        return EngineLoop.NewPrefab(a_name);
    }

    /// <summary>A ScriptableObject asset with a name.</summary>
    public static T Asset<T>(string a_name) where T : ScriptableObject
    {
        T so = ScriptableObject.CreateInstance<T>();
        so.name = a_name;
        return so;
    }

    /// <summary>The GameEvent asset with that name (made on first use).</summary>
    public static GameEvent Event(string a_name)
    {
        if (!events.TryGetValue(a_name, out GameEvent e))
            events[a_name] = e = Asset<GameEvent>(a_name);
        return e;
    }

    /// <summary>A GameEventListener on a_go: a_event raised calls a_response.</summary>
    public static GameEventListener Listen(GameObject a_go, string a_event, UnityAction a_response)
    {
        var l = Add<GameEventListener>(a_go);
        l.Event = Event(a_event);
        l.Response = new UnityEvent();
        l.Response.AddListener(a_response);
        return l;
    }

    /// <summary>A BoolReference reading a shared variable.</summary>
    public static BoolReference Ref(BoolVariable a_variable)
    {
        return new BoolReference { UseConstant = false, Variable = a_variable };
    }

    /// <summary>A constant IntReference.</summary>
    public static IntReference Int(int a_value)
    {
        return new IntReference { UseConstant = true, ConstantValue = a_value };
    }

    public static Sprite BlankSprite()
    {
        if (_blank == null)
            _blank = new Sprite("");
        return _blank;
    }

    /// <summary>A blank clip of a_length seconds.</summary>
    public static AudioClip Clip(string a_name, float a_length = 1f)
    {
        return AudioClip.Create(a_name, (int)(a_length * 44100), 1, 44100, false);
    }

    /// <summary>An AudioResource with one blank clip.</summary>
    public static AudioResource Sound(string a_name, float a_length = 1f)
    {
        var r = Asset<AudioResource>(a_name);
        r.type = AudioResource.EAudioType.Random;
        r.clips.Add(Clip(a_name, a_length));
        return r;
    }

    /// <summary>An AudioPlayer object playing a one-clip resource.</summary>
    public static AudioPlayer SoundPlayer(string a_name, GameObject a_parent, ESoundCategory a_category = ESoundCategory.Sound, float a_length = 1f)
    {
        var p = New<AudioPlayer>(a_name, a_parent);
        p.audioResource = Sound(a_name, a_length);
        p.audioType = a_category;
        return p;
    }

    public static Text Label(string a_name, GameObject a_parent, string a_text = "")
    {
        var t = New<Text>(a_name, a_parent);
        t.text = a_text;
        return t;
    }

    /// <summary>A Text filled from the language table by Localize.</summary>
    public static Text LocLabel(string a_name, GameObject a_parent, string a_key)
    {
        var t = Label(a_name, a_parent);
        Add<Localize>(t.gameObject).key = a_key;
        return t;
    }

    public static TextMeshPro Label3D(string a_name, GameObject a_parent, string a_text = "")
    {
        var t = New<TextMeshPro>(a_name, a_parent);
        t.text = a_text;
        return t;
    }

    public static Image Img(string a_name, GameObject a_parent)
    {
        var i = New<Image>(a_name, a_parent);
        i.sprite = BlankSprite();
        return i;
    }

    /// <summary>The model of a country's line: icon, name and description.</summary>
    public static CountryDescriptionWidget CountryModel()
    {
        GameObject model = Prefab("Country");
        var c = Add<CountryDescriptionWidget>(model);
        c.countryIcon = Img("Icon", model);
        c.countryName = Label("Name", model);
        c.countryDescription = Label("Description", model);
        return c;
    }

    /// <summary>A UI button calling a_action (use method groups of scene components so copies remap).</summary>
    public static Button Btn(string a_name, GameObject a_parent, UnityAction a_action = null, string a_labelKey = null)
    {
        var b = New<Button>(a_name, a_parent);
        Add<Image>(b.gameObject).sprite = BlankSprite();
        if (a_action != null)
            b.onClick.AddListener(a_action);
        if (a_labelKey != null)
            LocLabel("Text", b.gameObject, a_labelKey);
        return b;
    }

    /// <summary>A 3D button: a box collider at a_localPosition that EventTrigger3D taps.</summary>
    public static T Btn3D<T>(string a_name, GameObject a_parent, Vector3 a_localPosition, UnityAction a_action = null, Vector3? a_size = null) where T : Button3D
    {
        var go = Obj(a_name, a_parent, a_localPosition);
        var box = Add<BoxCollider>(go);
        box.size = a_size ?? new Vector3(1f, 0.1f, 0.5f);
        var b = Add<T>(go);
        if (a_action != null)
            b.onClick.AddListener(a_action);
        if (b is RealButton3D real)
            real.text = Label3D("Text", go);
        return b;
    }

    public static Button3D Btn3D(string a_name, GameObject a_parent, Vector3 a_localPosition, UnityAction a_action = null, Vector3? a_size = null)
    {
        return Btn3D<Button3D>(a_name, a_parent, a_localPosition, a_action, a_size);
    }

    public static Slider Slid(string a_name, GameObject a_parent, float a_value = 0)
    {
        var s = New<Slider>(a_name, a_parent);
        s.value = a_value;
        return s;
    }

    public static Dropdown Drop(string a_name, GameObject a_parent, params string[] a_options)
    {
        var d = New<Dropdown>(a_name, a_parent);
        foreach (string o in a_options)
            d.options.Add(new Dropdown.OptionData(o, BlankSprite()));
        return d;
    }

    public static InputField Field(string a_name, GameObject a_parent, string a_text = "")
    {
        var f = New<InputField>(a_name, a_parent);
        f.text = a_text;
        return f;
    }

    /// <summary>
    /// A no-argument call on an event that passes a value (what the inspector allows), e.g.
    /// field.onEndEdit.AddListener(Scene.NoArg&lt;string&gt;(go, widget.OnNameChanged)); copies remap it.
    /// </summary>
    public static UnityAction<T> NoArg<T>(GameObject a_go, UnityAction a_action)
    {
        var r = Add<Relay>(a_go);
        r.call.AddListener(a_action);
        if (typeof(T) == typeof(string)) return (UnityAction<T>)(object)(UnityAction<string>)r.OnString;
        if (typeof(T) == typeof(int)) return (UnityAction<T>)(object)(UnityAction<int>)r.OnInt;
        return (UnityAction<T>)(object)(UnityAction<float>)r.OnFloat;
    }
}

/// <summary>Relays an event with a value to a no-argument call (see Scene.NoArg).</summary>
class Relay : MonoBehaviour
{
    public UnityEvent call = new UnityEvent();
    public void OnString(string a_value) => call.Invoke();
    public void OnInt(int a_value) => call.Invoke();
    public void OnFloat(float a_value) => call.Invoke();
}
