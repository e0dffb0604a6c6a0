// The scene outside the game board: camera, managers, menus and their screens; and the pay example.
using System.Collections.Generic;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

static partial class Scene
{
    /// <summary>
    /// Builds the part of the scene that surrounds the game board: a top-down camera, the sound,
    /// localization and touch managers, the store widget, and every menu screen MenuController
    /// moves between. BuildManagers and BuildMenus share the pack and mode variables with the IAP
    /// widget and the market. Those two raise the "onPackChanged" and "onModeChanged" events, and
    /// the Packs and Mode screens listen for them to refresh. Each screen is created hidden, with
    /// its buttons wired to MenuController or its own controller. BuildPay builds a separate scene
    /// for the Facebook Pay example. The order of these language codes is the order of the dropdown
    /// options and flags, and their upper-case form names the pack detail fields, so "fr" fills the
    /// "stepsPackApprenticeFR" field with the sprites "base_fr_1" and "base_fr_2".
    /// </summary>
    static readonly string[] languages = { "fr", "en", "es", "de" };

    /// <summary>Camera, touch dispatch, sound, language and the store listener.</summary>
    static void BuildManagers()
    {
        // The camera sits 20 units up and is turned 90 degrees about X, so its forward axis points
        // straight down the Y axis onto the table.
        var cam = New<Camera>("Main Camera", systems);
        cam.gameObject.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 20, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<CameraBehavior>(cam.gameObject);
        New<AudioManager>("AudioManager", systems);
        New<LocalizationManager>("LocalizationManager", systems);
        New<EventTrigger3D>("EventSystem", systems);

        // The IAP widget holds the same pack and mode variables and events as the market screen,
        // so a purchase handled by either one reaches the screens that listen for "onPackChanged"
        // and "onModeChanged".
        var iap = New<IappWidget>("IAP", systems);
        iap.isPack1Enabled = Ref(packNormal);
        iap.isPack2Enabled = Ref(packCards);
        iap.isPack3Enabled = Ref(packCountry);
        iap.isModeDomination = Ref(modeSurvivor);
        iap.onPackChanged = Event("onPackChanged");
        iap.onModeChanged = Event("onModeChanged");
        iap.onPurchaseComplete.AddListener(iap.OnRestoreComplete);
        iap.onPurchaseFailed.AddListener(iap.OnRestoreFailed);
    }

    /// <summary>MenuController and every screen it switches between (all start hidden).</summary>
    static void BuildMenus()
    {
        // The canvas faces the camera, above the table, so the screens' blockers cover the board.
        uiRoot.transform.position = new Vector3(0, 10, 0);
        uiRoot.transform.rotation = Quaternion.Euler(90, 0, 0);
        GameObject m = menu.gameObject;
        menu.game = game;
        menu.player = SoundPlayer("Music", m, ESoundCategory.Musique, 120f);

        GameObject tutoDrink = Obj("TutoDrink", m);
        LocLabel("Text", tutoDrink, "MENU_TUTO_DRINK_TEXT");
        Btn("CloseTutoDrink", tutoDrink, menu.CloseTutoDrink, "MENU_CLOSE");
        Set(menu, "tutoDrink", tutoDrink);

        // The language dropdown is built before the home screen because the home screen stores it
        // as its language button, and the pack detail screen is built before the packs screen
        // because the packs screen's info buttons fill it.
        Dropdown language = BuildLanguage();
        BuildWarning(m);
        BuildHome(m, language.gameObject);
        BuildMarket(m);
        PackDetailController detail = BuildPackDetail(m);
        BuildPacks(m, detail);
        BuildMode(m);
        BuildTuto(m);
        BuildTutoTarget(m);
        BuildPlayerDisplay(m);
        BuildPause(m);
    }

    /// <summary>A screen object under the menus, hidden until MenuController shows it.</summary>
    static T Menu<T>(string a_name, GameObject a_parent, string a_titleKey) where T : AScreenController
    {
        var s = New<T>(a_name, a_parent);
        s.gameObject.SetActive(false);
        // Callers pass a null key for screens that have no fixed title (Market, PackDetail,
        // PlayerDisplay), and those screens get no Title label.
        if (a_titleKey != null)
            LocLabel("Title", s.gameObject, a_titleKey);
        return s;
    }

    static Sprite Named(string a_name)
    {
        // Only the name is given, so callers compose it themselves, for example "flag_" plus "de"
        // gives "flag_de".
        return new Sprite(a_name);
    }

    static Dropdown BuildLanguage()
    {
        Dropdown d = Drop("Language", uiRoot, languages);
        // This loop assumes the dropdown has one option for each language, in the same order as
        // the codes.
        for (int i = 0; i < languages.Length; i++)
            d.options[i].image = Named("flag_" + languages[i]);
        d.gameObject.SetActive(false);
        var change = Add<LanguageChange>(d.gameObject);
        Image flag = Img("Flag", d.gameObject);
        // The flag starts on the first option's image, "flag_fr", because "fr" is the first code.
        flag.sprite = d.options[0].image;
        Set(change, "flag", flag);
        d.onValueChanged.AddListener(NoArg<int>(d.gameObject, change.OnValueChange));
        return d;
    }

    static void BuildWarning(GameObject a_menu)
    {
        var s = Menu<WarningAlcoolController>("Warning", a_menu, "MENU_WARNING_TITLE");
        LocLabel("Text", s.gameObject, "MENU_WARNING_TEXT");
        Btn("Continue", s.gameObject, menu.GoToHome, "MENU_WARNING_OK");
    }

    static void BuildHome(GameObject a_menu, GameObject a_language)
    {
        var s = Menu<HomeController>("Home", a_menu, "MENU_HOME_TITLE");
        GameObject go = s.gameObject;
        s.playerModel = BuildPlayerWidget();
        s.playersLocator = Obj("Players", go).transform;
        s.rect = Add<ScrollRect>(s.playersLocator.gameObject);
        // The starting count and the minimum count are both 2, so the home screen opens at the
        // smallest player count it allows.
        s.startPlayerCount = Int(2);
        s.minCountPlayer = Int(2);
        s.playerNamePool = new List<string> { "Alice", "Bob", "Chloe", "David", "Emma", "Felix", "Gina", "Hugo", "Iris", "Jules" };
        Set(s, "languageButton", a_language);

        Btn("AddPlayer", go, s.OnAddPlayer, "MENU_HOME_ADD");
        Btn("Play", go, s.OnPlay, "MENU_HOME_PLAY");
        Btn("Rules", go, menu.GoToTuto, "MENU_HOME_RULES");
        Btn("DrinkInfo", go, menu.OpenTutoDrink, "MENU_HOME_DRINK_INFO");

        Obj("Shine", go);
        Image logo = Img("Logo", go);
        var logoLoc = Add<ImageLocalize>(logo.gameObject);
        logoLoc.FR = Named("logo_fr");
        logoLoc.EN = Named("logo_en");
        logoLoc.ES = Named("logo_es");
        logoLoc.DE = Named("logo_de");
        Add<VersionWidget>(Label("Version", go).gameObject);

        // The button gets no direct action; its click is routed to the OpenURL component added
        // next, which holds the key-like url string.
        Button site = Btn("Website", go, null, "MENU_HOME_WEBSITE");
        var url = Add<OpenURL>(site.gameObject);
        url.url = "URL_WEBSITE";
        site.onClick.AddListener(url.OnOpenURL);

        Button quit = Btn("Quit", go, Application.Quit, "MENU_HOME_QUIT");
        Add<PlatformDependent>(quit.gameObject).pc = true;
        Button rate = Btn("Rate", go, null, "MENU_HOME_RATE");
        var rateDep = Add<PlatformDependent>(rate.gameObject);
        rateDep.android = rateDep.ios = true;

        // A token that can be dragged around the home screen, in front of the screen's blocker.
        GameObject token = Obj("Token", go, new Vector3(3, -6, -1));
        // A 1 by 1 by 1 box collider gives DragNDrop a surface that touches can hit.
        Add<BoxCollider>(token).size = new Vector3(1, 1, 1);
        Add<DragNDrop>(token);
    }

    /// <summary>The model of one player's line on the home screen.</summary>
    static PlayerWidget BuildPlayerWidget()
    {
        GameObject model = Prefab("PlayerWidget");
        var w = Add<PlayerWidget>(model);
        // The widget is built on a prefab model, and the home screen keeps it as playerModel for
        // its player lines.
        w.nameText = Field("Name", model);
        w.nameText.onEndEdit.AddListener(NoArg<string>(w.nameText.gameObject, w.OnNameChanged));
        w.slider = Slid("Drinking", model);
        // A tap on the slider: press then release without moving.
        Button tap = Add<Button>(w.slider.gameObject);
        tap.onClick.AddListener(w.OnStart);
        tap.onClick.AddListener(w.OnEnd);
        LocLabel("Water", w.slider.gameObject, "MENU_PLAYER_WATER");
        LocLabel("Alcohol", w.slider.gameObject, "MENU_PLAYER_DRINK");
        Btn("Remove", model, w.OnRemove, "MENU_PLAYER_REMOVE");
        return w;
    }

    /// <summary>An on/off toggle for a pack or mode variable, toggled by a tap.</summary>
    static SliderCustom Toggle(string a_name, GameObject a_parent, BoolVariable a_variable, UnityAction a_onChanged)
    {
        Slider s = Slid(a_name, a_parent);
        var t = Add<SliderCustom>(s.gameObject);
        t.value = Ref(a_variable);
        t.textLeft = LocLabel("Off", s.gameObject, "MENU_OFF");
        t.textRight = LocLabel("On", s.gameObject, "MENU_ON");
        Button tap = Add<Button>(s.gameObject);
        // UnityEvent listeners run in the order they are added, so the toggle's press and release
        // both run before a_onChanged is called within the same click.
        tap.onClick.AddListener(t.OnStart);
        tap.onClick.AddListener(t.OnEnd);
        tap.onClick.AddListener(a_onChanged);
        return t;
    }

    static void BuildPacks(GameObject a_menu, PackDetailController a_detail)
    {
        var s = Menu<PacksController>("Packs", a_menu, "MENU_PACKS_TITLE");
        GameObject go = s.gameObject;
        s.isPack1Enabled = Ref(packNormal);
        s.isPack2Enabled = Ref(packCards);
        s.isPack3Enabled = Ref(packCountry);
        Listen(go, "onPackChanged", s.Refresh);
        // This wraps OnPackChanged so it fits the UnityAction the toggles take; no argument is
        // passed.
        UnityAction changed = () => s.OnPackChanged(null);

        // One variant for each set of bought packs: toggles for the bought ones, buy buttons for the others.
        GameObject Variant(string a_name, bool a_normal, bool a_cards, bool a_country)
        {
            GameObject v = Obj(a_name, go);
            s.controllers.Add(Add<Animator>(v));
            LocLabel("Base", v, "MENU_PACK_BASE_TITLE");
            // Pack ids for BuyButton are 1 for normal, 2 for cards, 3 for countries and 0 for all
            // packs, and BuildMode uses 4 for survivor.
            if (a_normal) Toggle("ToggleNormal", v, packNormal, changed);
            else BuyButton("BuyNormal", v, 1);
            if (a_cards) Toggle("ToggleCards", v, packCards, changed);
            else BuyButton("BuyCards", v, 2);
            // The variants hold no set with the countries but without both other packs.
            if (a_country) Toggle("ToggleCountry", v, packCountry, changed);
            else if (a_normal && a_cards) BuyButton("BuyCountry", v, 3);
            // Only the variant that owns all three packs has no BuyAll button. For example,
            // "Packs02" gets BuyNormal, ToggleCards and BuyAll, and no country button because
            // normal is not owned.
            if (!(a_normal && a_cards && a_country))
                BuyButton("BuyAll", v, 0);
            return v;
        }
        // The five variants each add an Animator to s.controllers in this order, so controllers[0]
        // belongs to Packs0 and controllers[4] belongs to Packs123.
        s.gameObject0 = Variant("Packs0", false, false, false);
        s.gameObject02 = Variant("Packs02", false, true, false);
        s.gameObject1 = Variant("Packs1", true, false, false);
        s.gameObject12 = Variant("Packs12", true, true, false);
        s.gameObject123 = Variant("Packs123", true, true, true);

        string[] details = { "InfoBase", "InfoNormal", "InfoCards", "InfoCountry" };
        for (int i = 0; i < details.Length; i++)
        {
            // The id is copied into a local inside the loop so each lambda captures its own value.
            // Capturing i would make every button see the loop's final value. The ids run from -1
            // for InfoBase to 2 for InfoCountry.
            int id = i - 1;
            Btn(details[i], go, () => { a_detail.Fill(id); menu.GoToPackDetail(); }, "MENU_INFO");
        }
        Btn("Modes", go, menu.GoToMode, "MENU_MODE");
        Btn("Play", go, menu.GoToPlay, "MENU_PLAY");
        Btn("Back", go, s.OnClose, "MENU_BACK");
    }

    static void BuyButton(string a_name, GameObject a_parent, int a_packId)
    {
        // a_packId is a parameter, so each button's lambda keeps the id it was built with.
        Btn(a_name, a_parent, () => menu.GoToBuyPack(a_packId), "MENU_BUY");
    }

    static void BuildMode(GameObject a_menu)
    {
        var s = Menu<ModeController>("Mode", a_menu, "MENU_MODE_TITLE");
        GameObject go = s.gameObject;
        s.isModeEnabled = Ref(modeSurvivor);
        Listen(go, "onModeChanged", s.Refresh);
        // The survivor mode has two states, a locked one with a buy button for pack id 4 and a
        // bought one with a toggle. Their Animators go into controllers in that order.
        s.gameObject1 = Obj("ModeLocked", go);
        s.controllers.Add(Add<Animator>(s.gameObject1));
        LocLabel("Survivor", s.gameObject1, "MENU_MODE_SURVIVOR_TITLE");
        BuyButton("BuySurvivor", s.gameObject1, 4);
        s.gameObject12 = Obj("ModeBought", go);
        s.controllers.Add(Add<Animator>(s.gameObject12));
        LocLabel("Survivor", s.gameObject12, "MENU_MODE_SURVIVOR_TITLE");
        Toggle("ToggleSurvivor", s.gameObject12, modeSurvivor, () => s.OnPackChanged(null));
        Btn("Back", go, s.OnClose, "MENU_BACK");
    }

    static PackMarketController BuildMarket(GameObject a_menu)
    {
        var s = Menu<PackMarketController>("Market", a_menu, null);
        GameObject go = s.gameObject;
        s.isPack1Enabled = Ref(packNormal);
        s.isPack2Enabled = Ref(packCards);
        s.isPack3Enabled = Ref(packCountry);
        s.isModeDomination = Ref(modeSurvivor);
        s.onPackChanged = Event("onPackChanged");
        s.onModeChanged = Event("onModeChanged");
        // The title and description labels carry Localize components so the market can change
        // their text for the item on offer.
        s.titleText = Add<Localize>(Label("Title", go).gameObject);
        s.descText = Add<Localize>(Label("Description", go).gameObject);
        s.iconPackNormal = Img("IconNormal", go).gameObject;
        s.iconPackNormal.GetComponent<Image>().sprite = Named("icon_normal");
        s.iconPackCards = Img("IconCards", go).gameObject;
        s.iconPackCards.GetComponent<Image>().sprite = Named("icon_cards");
        s.iconPackCountry = Img("IconCountry", go).gameObject;
        s.iconPackCountry.GetComponent<Image>().sprite = Named("icon_country");
        // The Buy button calls OnPurchaseTry and also carries the IAPButton, whose completed and
        // failed results go back to the market.
        Button buy = Btn("Buy", go, s.OnPurchaseTry, "MENU_MARKET_BUY");
        s.inAppButton = Add<IAPButton>(buy.gameObject);
        s.inAppButton.onPurchaseComplete.AddListener(s.OnPurchaseCompleted);
        s.inAppButton.onPurchaseFailed.AddListener(s.OnPurchaseFailed);
        s.loader = Obj("Loader", go);
        LocLabel("Text", s.loader, "MENU_MARKET_LOADING");
        Btn("Close", go, s.OnClose, "MENU_CLOSE");
        return s;
    }

    /// <summary>The model of a page dot.</summary>
    static Chip ChipModel()
    {
        // The chip is a prefab model that the tutorial and pack detail screens each take as their
        // model for page dots.
        GameObject model = Prefab("Chip");
        var c = Add<Chip>(model);
        Add<Button>(model).onClick.AddListener(c.OnClick);
        c.activeFeedback = Img("Lit", model).gameObject;
        c.activeFeedback.GetComponent<Image>().sprite = Named("dot");
        return c;
    }

    static List<Sprite> Pages(string a_name, int a_count)
    {
        var list = new List<Sprite>();
        // Page numbers start at 1, so Pages("tuto_fr", 5) gives the sprites "tuto_fr_1" through
        // "tuto_fr_5".
        for (int i = 1; i <= a_count; i++)
            list.Add(Named(a_name + "_" + i));
        return list;
    }

    static List<TutoStep> Steps(int a_count)
    {
        var list = new List<TutoStep>();
        for (int i = 0; i < a_count; i++)
            list.Add(new TutoStep { image = BlankSprite(), type = (TutoStep.EStepType)(i % 5) });
        return list;
    }

    static void BuildTuto(GameObject a_menu)
    {
        var s = Menu<TutoController>("Tuto", a_menu, "MENU_TUTO_TITLE");
        GameObject go = s.gameObject;
        // One count is used for the steps and for every language's pages, so the step list and
        // each page list have the same length.
        const int count = 5;
        s.steps = Steps(count);
        s.model = ChipModel();
        s.parent = Obj("Chips", go).transform;
        s.backgroundImage = Img("Page", go);
        s.stepsFR = Pages("tuto_fr", count);
        s.stepsEN = Pages("tuto_en", count);
        s.stepsES = Pages("tuto_es", count);
        s.stepsDE = Pages("tuto_de", count);
        s.previous = Btn("Previous", go, s.OnPrevious, "MENU_PREVIOUS");
        s.next = Btn("Next", go, s.OnNext, "MENU_NEXT");
        Btn("Targets", go, menu.GoToTutoTarget, "MENU_TUTO_TARGET");
        Btn("Close", go, s.OnClose, "MENU_CLOSE");
    }

    static void BuildTutoTarget(GameObject a_menu)
    {
        var s = Menu<TutoTargetController>("TutoTarget", a_menu, "MENU_TUTO_TARGET");
        LocLabel("Text", s.gameObject, "MENU_TUTO_TARGET_TEXT");
        Btn("Close", s.gameObject, s.OnClose, "MENU_CLOSE");
    }

    static PackDetailController BuildPackDetail(GameObject a_menu)
    {
        var s = Menu<PackDetailController>("PackDetail", a_menu, null);
        GameObject go = s.gameObject;
        s.model = ChipModel();
        s.parent = Obj("Chips", go).transform;
        s.backgroundImage = Img("Page", go);
        // The step counts are 2, 3, 3 and 2, and the page counts below use the same numbers for
        // each pack in every language.
        s.stepsPackApprentice = Steps(2);
        s.stepsPackNormal = Steps(3);
        s.stepsPackCards = Steps(3);
        s.stepsPackCountry = Steps(2);
        foreach (string l in languages)
        {
            // The field name passed to Set is built from the code, so "de" targets
            // "stepsPackApprenticeDE" with the sprites "base_de_1" and "base_de_2".
            Set(s, "stepsPackApprentice" + l.ToUpper(), Pages("base_" + l, 2));
            Set(s, "stepsPackNormal" + l.ToUpper(), Pages("normal_" + l, 3));
            Set(s, "stepsPackCards" + l.ToUpper(), Pages("cards_" + l, 3));
            Set(s, "stepsPackCountry" + l.ToUpper(), Pages("country_" + l, 2));
        }
        s.previous = Btn("Previous", go, s.OnPrevious, "MENU_PREVIOUS");
        s.next = Btn("Next", go, s.OnNext, "MENU_NEXT");
        Btn("Close", go, s.OnClose, "MENU_CLOSE");
        return s;
    }

    static void BuildPlayerDisplay(GameObject a_menu)
    {
        var s = Menu<PlayerDisplayController>("PlayerDisplay", a_menu, null);
        GameObject go = s.gameObject;
        s.nameText = Label("Name", go);
        LocLabel("CardsLabel", go, "IG_SCREEN_PLAYER_INFO_CARDS");
        s.cardCountText = Label("Cards", go);
        LocLabel("LivesLabel", go, "IG_SCREEN_PLAYER_INFO_LIVES");
        s.lifeCountText = Label("Lives", go);
        s.lifeCountImage = Img("LivesBar", go);
        // Effects groups the epidemy and sleep indicators under one object, and Countries groups
        // the country count with the parent of the country list.
        s.specialGameObject = Obj("Effects", go);
        s.hillGameObject = Obj("Epidemy", s.specialGameObject);
        s.hillText = Label("EpidemyText", s.hillGameObject);
        s.sleepGameObject = Obj("Sleep", s.specialGameObject);
        LocLabel("SleepText", s.sleepGameObject, "IG_SCREEN_PLAYER_INFO_SLEEP");
        s.countryGameObject = Obj("Countries", go);
        LocLabel("CountriesLabel", s.countryGameObject, "IG_SCREEN_PLAYER_INFO_COUNTRIES");
        s.countryCountText = Label("CountryCount", s.countryGameObject);
        s.countryParent = Obj("CountryList", s.countryGameObject).transform;

        // The country model is the template the display uses for each entry under countryParent.
        s.countryModel = CountryModel();

        Btn("Back", go, s.OnBack, "MENU_BACK");
    }

    static void BuildPause(GameObject a_menu)
    {
        var s = Menu<PauseController>("PauseScreen", a_menu, "MENU_PAUSE_TITLE");
        Btn("Resume", s.gameObject, s.OnClose, "MENU_PAUSE_RESUME");
        // Resume only closes the pause screen, while Home hands control back to MenuController.
        Btn("Home", s.gameObject, menu.GoToHome, "IG_BTN_HOME");
    }

    /// <summary>The Facebook example scene: one Pay menu drawn with GUILayout.</summary>
    public static void BuildPay()
    {
        root = new GameObject("Scene");
        // The root stays inactive while its camera and Pay are added, because Unity delays Awake
        // and OnEnable on an inactive hierarchy. Pay therefore starts only once the camera exists,
        // when the root is turned back on.
        root.SetActive(false);
        New<Camera>("Main Camera", root).gameObject.tag = "MainCamera";
        New<Pay>("Pay", root);
        root.SetActive(true);
    }
}
