// The game part of the scene: Game with its configuration, decks, card models, countries and sounds;
// GameUI with every screen it names and its board (hands, drop zone, cards, piles, zoom, viewer, billboard).
//
// The board lies on the table (y = 0), seen from above: one world unit is one screen pixel, screen x/y
// are world x/z (x -540..540, z -960..960). Nearer the camera (higher y) wins a tap.
//   z  800 opponents' panels          z  640 billboard         z 450 draw pile (left), discard pile (right)
//   z  150 drop zone (and zoom, viewer) z -250 the screens' 3D buttons and counter   z -340 viewer's button, z -350 attack target (right)
//   z -500 the current hand           z -800 the current player's panel
// Cards are dropped through the "DropZone" layer, target widgets through the "Player" layer.
//
// Localization keys used here (the scripts add their own):
//   cards     CARD_ATK_<1..5>_NAME, CARD_DEF_<1..3>_NAME, CARD_COMBO_<2..3>_NAME,
//             CARD_<KIND>_NAME and CARD_<KIND>_DESC for KIND = ATOMIC_BOMB, BLUE_CARD, CHEMIST, DIG, DRAW,
//             EPIDEMIC, METEOR, MIRROR, NEEDLE, POSTAL_CARD, SABOTAGE, SLEEP, SPY, STEAL, TORNADO,
//             TRANSPLANTATION, UNICORN; CARD_<KIND>_BOOSTED_DESC for NEEDLE, SABOTAGE, SPY, TORNADO
//   countries COUNTRY_<C>_NAME and COUNTRY_<C>_DESC for C = ANTARCTICA, ARGENTINA, AUSTRALIA, BAHAMAS,
//             BRAZIL, CANADA, CHINA, COLOMBIA, ETHIOPIA, FRANCE, HAWAII, INDIA, IRAQ, JAMAICA, JAPAN,
//             MEXICO, MONGOLIA, NEW_ZEALAND, NIGERIA, NORTH_KOREA, ROMANIA, RUSSIA, SAUDI_ARABIA,
//             SOUTH_AFRICA, USA, VATICAN, VIETNAM
//   screens   IG_SCREEN_FIRST, IG_SCREEN_NO_CARD_DEF, IG_SCREEN_SELECT_DEF, IG_SCREEN_DEF_CANCELED_ATK,
//             IG_SCREEN_PLAYER_DRINKING, IG_SCREEN_PLAYER_SLEEPING, IG_SCREEN_PLAYER_EPIDEMY,
//             IG_SCREEN_PLAYER_DRINKING_WATER, IG_SCREEN_MIRROR, IG_SCREEN_PLAYER_FULL_DRINK, IG_SCREEN_RECAP,
//             IG_SCREEN_NO_DRINK_ATK_TOO_STRONG, IG_SCREEN_NO_DRINK_ATK_CANCELED, IG_SCREEN_NEW_COUNTRY,
//             IG_SCREEN_LAST_TURN, IG_SCREEN_CANT_PLAY, IG_SCREEN_DRAW_CARD, IG_SELECT_TARGET_ATK,
//             IG_SELECT_TARGET_SPE (with {0})
//   buttons   IG_BTN_START, IG_BTN_READY, IG_BTN_OK, IG_BTN_DRINK, IG_BTN_LOSE_LIFE, IG_BTN_PLAY_DEF,
//             IG_BTN_DRANK, IG_BTN_REFUSE, IG_BTN_REMATCH, IG_BTN_QUIT, IG_BTN_HOME, IG_BTN_PAUSE,
//             IG_BTN_VALIDATE, IG_BTN_CANCEL, IG_BTN_ATK_PASS, IG_BTN_ATK_TARGET, IG_BTN_DEF_NONE,
//             IG_BTN_DEF_PLAY, IG_BTN_SPECIAL_FINISH, IG_BTN_SPECIAL_PLAY, IG_BTN_DISCARD_FINISH
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scene
{
    /// <summary>The game (its decks, countries and sounds are under it).</summary>
    public static Game game;
    /// <summary>The game's interface: its screens; the board objects it points at sit beside it.</summary>
    public static GameUI gameUI;

    const float CardY = 3, ButtonY = 5, ZoomY = 6;
    static readonly Vector3 buttonSize = new Vector3(260, 2, 80);

    static GameObject _cardSounds;
    static GameObject _targetWidget;

    static void BuildGame()
    {
        GameObject g = Obj("Game", boardRoot);
        game = Add<Game>(g);
        game.maxCardPerPlayer = IntVar("maxCardPerPlayer", 5);
        game.playerCardsCount = IntVar("playerCardsCount", 5);
        game.maxDrinkForNonDrinkingPlayer = IntVar("maxDrinkForNonDrinkingPlayer", 5);
        game.normalCards = Ref(packNormal);
        game.extensionCards = Ref(packCards);
        game.extentionCountry = Ref(packCountry);
        game.modeSurvivor = Ref(modeSurvivor);
        // Read at the player count, 2 to 8.
        game.lifePointsConfigurationNormal = new List<int> { 0, 0, 4, 3, 3, 3, 2, 2, 2 };
        game.lifePointsConfigurationExtension = new List<int> { 0, 0, 5, 4, 4, 4, 3, 3, 3 };

        GameObject sounds = Obj("Sounds", g);
        game.defAudio = SoundPlayer("SoundDefence", sounds);
        game.defAllAudio = SoundPlayer("SoundDefenceAll", sounds);
        game.drinkAudio = SoundPlayer("SoundDrink", sounds);
        game.hasDrankAudio = SoundPlayer("SoundHasDrank", sounds);
        game.loseLifeAudio = SoundPlayer("SoundLoseLife", sounds);
        game.loseAllLifeAudio = SoundPlayer("SoundLoseAllLife", sounds);
        game.gameStartAudio = SoundPlayer("SoundGameStart", sounds, ESoundCategory.Sound, 2f);
        game.gameEndAudio = SoundPlayer("SoundGameEnd", sounds, ESoundCategory.Sound, 2f);
        game.epidemyAudio = SoundPlayer("SoundEpidemy", sounds);
        _cardSounds = Obj("CardSounds", g);

        BuildDecks(g);
        BuildCountries(g);

        GameObject ui = Obj("GameUI", boardRoot);
        gameUI = Add<GameUI>(ui);
        game.gameInterface = gameUI;
        BuildBoard(ui);
        BuildScreens(ui);
    }

    // ---- configuration, decks and cards ----

    static IntReference IntVar(string a_name, int a_value)
    {
        var v = Asset<IntVariable>(a_name);
        v.Value = a_value;
        return new IntReference { UseConstant = false, Variable = v };
    }

    static void BuildDecks(GameObject a_game)
    {
        _targetWidget = Prefab("TargetWidget");
        TargetWidget(_targetWidget);

        CardAtkBasic[] atk = new CardAtkBasic[6];
        for (int v = 1; v <= 5; v++)
        {
            atk[v] = CardModel<CardAtkBasic>("CardAtk" + v);
            atk[v].cardName = "CARD_ATK_" + v + "_NAME";
            Set(atk[v], "atkValue", v);
        }
        CardDefBasic[] def = new CardDefBasic[4];
        for (int v = 1; v <= 3; v++)
        {
            def[v] = CardModel<CardDefBasic>("CardDef" + v);
            def[v].cardName = "CARD_DEF_" + v + "_NAME";
            Set(def[v], "reductionValue", v);
        }
        CardCombo[] combo = new CardCombo[4];
        for (int v = 2; v <= 3; v++)
        {
            combo[v] = CardModel<CardCombo>("CardCombo" + v);
            combo[v].cardName = "CARD_COMBO_" + v + "_NAME";
            Set(combo[v], "multiplicatorValue", v);
        }

        var bomb = Special<CardAtomicBomb>("ATOMIC_BOMB");
        var blue = Special<CardBlueCard>("BLUE_CARD");
        var chemist = Special<CardChemist>("CHEMIST");
        var mirror = Special<CardMirror>("MIRROR");
        var sabotage = Special<CardSabotage>("SABOTAGE");
        sabotage.boostedDescription = "CARD_SABOTAGE_BOOSTED_DESC";
        var dig = Special<CardDig>("DIG", 1);
        var draw = Special<CardDraw>("DRAW", 1);
        var epidemic = Special<CardEpidemic>("EPIDEMIC", 2);
        epidemic.targetWidget = Widget();
        var meteor = Special<CardMeteor>("METEOR", 3);
        meteor.targetWidget = Widget();
        var needle = Special<CardNeedle>("NEEDLE", 1);
        needle.targetWidget1 = Widget();
        needle.targetWidget2 = Widget();
        needle.boostedDescription = "CARD_NEEDLE_BOOSTED_DESC";
        var postal = Special<CardPostalCard>("POSTAL_CARD", 2);
        var sleep = Special<CardSleep>("SLEEP", 2);
        sleep.targetWidget = Widget();
        var spy = Special<CardSpy>("SPY", 1);
        spy.targetWidget = Widget();
        spy.boostedDescription = "CARD_SPY_BOOSTED_DESC";
        var steal = Special<CardSteal>("STEAL", 2);
        steal.targetWidget = Widget();
        var tornado = Special<CardTornado>("TORNADO", 3);
        tornado.targetWidget1 = Widget();
        tornado.targetWidget2 = Widget();
        tornado.boostedDescription = "CARD_TORNADO_BOOSTED_DESC";
        var transplantation = Special<CardTransplantation>("TRANSPLANTATION", 2);
        var unicorn = Special<CardUnicorn>("UNICORN", 1);

        // The free cards: the basics and a few specials.
        game.deckBase = DeckOf("DeckBase", a_game,
            (atk[1], 3), (atk[2], 3), (atk[3], 3), (def[1], 3), (def[2], 2), (combo[2], 3),
            (sleep, 2), (steal, 2), (spy, 1), (mirror, 1), (draw, 1));
        // The normal pack's full deck.
        game.deckNormal = DeckOf("DeckNormal", a_game,
            (atk[1], 4), (atk[2], 4), (atk[3], 4), (atk[4], 3), (atk[5], 2), (def[1], 4), (def[2], 3), (def[3], 2),
            (combo[2], 3), (combo[3], 2), (bomb, 1), (blue, 2), (chemist, 2), (mirror, 2), (sabotage, 2),
            (sleep, 2), (spy, 2), (steal, 2), (draw, 2), (dig, 2), (tornado, 1), (transplantation, 2));
        // Added on top of the normal deck with the extension cards.
        game.deckExtension = DeckOf("DeckExtension", a_game,
            (epidemic, 2), (needle, 2), (meteor, 1), (postal, 2), (unicorn, 3));
        game.deck = New<Deck>("Deck", a_game);
    }

    static Deck DeckOf(string a_name, GameObject a_parent, params (ACard card, int count)[] a_cards)
    {
        var deck = New<Deck>(a_name, a_parent);
        var data = new List<Deck.CardData>();
        foreach (var c in a_cards)
            data.Add(new Deck.CardData { card = c.card, count = c.count });
        Set(deck, "cardsData", data);
        return deck;
    }

    /// <summary>
    /// A card model (an asset the decks copy); a special kind also gets its name and description keys
    /// and its sound.
    /// </summary>
    static T CardModel<T>(string a_name, string a_kind = null) where T : ACard
    {
        var card = Add<T>(Prefab(a_name));
        Set(card, "_image", BlankSprite());
        if (a_kind != null)
        {
            Set(card, "cardName", "CARD_" + a_kind + "_NAME");
            Set(card, "cardDesc", "CARD_" + a_kind + "_DESC");
            Set(card, "player", SoundPlayer("Sound" + a_kind, _cardSounds));
        }
        return card;
    }

    static T Special<T>(string a_kind, int a_power = 0) where T : ACard
    {
        var card = CardModel<T>("Card" + a_kind, a_kind);
        if (card is ACardSpecial special)
            special.power = a_power;
        return card;
    }

    static TargetDraggableWidget Widget()
    {
        return _targetWidget.GetComponent<TargetDraggableWidget>();
    }

    /// <summary>A target a player drags onto a panel (through the "Player" layer).</summary>
    static TargetDraggableWidget TargetWidget(GameObject a_go)
    {
        var w = Ev(Add<TargetDraggableWidget>(a_go));
        w.layerName = "Player";
        w.width = 120;
        w.animator = Add<Animator>(a_go);
        Add<BoxCollider>(a_go).size = new Vector3(100, 2, 100);
        return w;
    }

    static void BuildCountries(GameObject a_game)
    {
        var countries = New<Countries>("Countries", a_game);
        GameObject go = countries.gameObject;
        var data = new List<ACountry>
        {
            Country<CountryAntartic>(go, "ANTARCTICA"), Country<CountryArgentina>(go, "ARGENTINA"),
            Country<CountryAustralia>(go, "AUSTRALIA"), Country<CountryBahamas>(go, "BAHAMAS"),
            Country<CountryBrazil>(go, "BRAZIL"), Country<CountryCanadian>(go, "CANADA"),
            Country<CountryChina>(go, "CHINA"), Country<CountryColombia>(go, "COLOMBIA"),
            Country<CountryEtiopia>(go, "ETHIOPIA"), Country<CountryFrance>(go, "FRANCE"),
            Country<CountryHawaii>(go, "HAWAII"), Country<CountryIndia>(go, "INDIA"),
            Country<CountryIrak>(go, "IRAQ"), Country<CountryJamaican>(go, "JAMAICA"),
            Country<CountryJapan>(go, "JAPAN"), Country<CountryMexican>(go, "MEXICO"),
            Country<CountryMongolie>(go, "MONGOLIA"), Country<CountryNewZealand>(go, "NEW_ZEALAND"),
            Country<CountryNigeria>(go, "NIGERIA"), Country<CountryNorhKorea>(go, "NORTH_KOREA"),
            Country<CountryRomania>(go, "ROMANIA"), Country<CountryRussia>(go, "RUSSIA"),
            Country<CountrySaouditeArabia>(go, "SAUDI_ARABIA"), Country<CountrySouthAfrica>(go, "SOUTH_AFRICA"),
            Country<CountryUSA>(go, "USA"), Country<CountryVatican>(go, "VATICAN"), Country<CountryVietnam>(go, "VIETNAM"),
        };
        Set(countries, "data", data);
        game.deckCountries = countries;
    }

    static ACountry Country<T>(GameObject a_parent, string a_id) where T : ACountry
    {
        T c = New<T>("Country_" + a_id, a_parent);
        c.name = "COUNTRY_" + a_id + "_NAME";
        c.desc = "COUNTRY_" + a_id + "_DESC";
        c.icon = Named("flag_" + a_id.ToLower());
        // The ones that change lives or cards tell the hand to refresh.
        if (c is CountryCanadian || c is CountryIndia)
            Set(c, "onContextChanged", Event("onContextChanged"));
        return c;
    }

    // ---- the board ----

    static void BuildBoard(GameObject a_ui)
    {
        GameObject b = boardRoot;
        int playerLayer = LayerMask.NameToLayer("Player");

        // Power tokens: fly from a played special card to the power bar.
        var powers = Asset<PowerSet>("PowerSet");
        GameObject powerModel = Prefab("Power");
        var power = Add<PowerWidget>(powerModel);
        power.set = powers;
        power.onPowerAnimationFinsished = Event("onPowerAnimationFinished");
        power.height = 100;

        var cards = New<CardsManager>("CardsManager", b);
        cards.model = CardView(Prefab("Card"), power);
        cards.locator = Obj("Cards", cards.gameObject).transform;
        gameUI.cardsManager = cards;

        // The drop zone: a wide area in the middle of the table.
        GameObject dz = Obj("DropZone", b, new Vector3(0, 0, 150));
        dz.layer = LayerMask.NameToLayer("DropZone");
        Add<BoxCollider>(dz).size = new Vector3(1000, 2, 400);
        var drop = Ev(Add<DropZoneUI>(dz));
        drop.locator = Obj("Locator", dz, new Vector3(0, CardY, 0)).transform;
        drop.board = Obj("Board", dz);
        drop.description = Label3D("Hint", drop.board);
        drop.description.transform.localPosition = new Vector3(0, 1, 180);
        drop.board.SetActive(false);
        gameUI.dropZone = drop;

        var zoomer = New<ZoomerUI>("Zoomer", b);
        zoomer.zoom = Obj("Zoom", zoomer.gameObject, new Vector3(0, ZoomY, 150)).transform;
        gameUI.zoomer = zoomer;

        // The current player's panel and hand.
        HandPrimaryUI primary = Panel<HandPrimaryUI>(Obj("CurrentPlayer", b, new Vector3(0, 2, -800)), playerLayer);
        primary.gameObject.SetActive(false);
        var hand = New<Hand>("Hand", b);
        hand.locator = Obj("Locator", hand.gameObject, new Vector3(0, CardY, -500)).transform;
        hand.hand = primary;
        Listen(hand.gameObject, "onContextChanged", hand.RefreshCards);
        gameUI.hand = hand;

        // The other players' panels, in a row at the top.
        var hands = New<HandSecond>("Opponents", b);
        hands.locators = new List<Transform>();
        for (int i = 0; i < 7; i++)
            hands.locators.Add(Obj("Seat" + (i + 1), hands.gameObject, new Vector3(-450 + 150 * i, 2, 800)).transform);
        hands.model = Panel<HandSecondaryUI>(Prefab("Opponent"), playerLayer);
        gameUI.hands = hands;

        GameObject drawModel = Prefab("DrawCard");
        Add<DrawCardWidget>(drawModel);

        var drawing = New<DrawingBoard>("DrawPile", b);
        drawing.transform.localPosition = new Vector3(-420, 0, 450);
        drawing.drawLocator = Obj("Locator", drawing.gameObject, new Vector3(0, CardY, 0)).transform;
        drawing.model = drawModel.GetComponent<DrawCardWidget>();
        drawing.cardsCount = Label3D("DeckCount", drawing.gameObject, "0");
        gameUI.drawingBoard = drawing;

        var cemetery = New<Cemetery>("DiscardPile", b);
        cemetery.transform.localPosition = new Vector3(420, 0, 450);
        cemetery.drawLocator = Obj("Locator", cemetery.gameObject, new Vector3(0, CardY, 0)).transform;
        cemetery.model = drawModel.GetComponent<DrawCardWidget>();
        GameObject pile = Obj("Pile", cemetery.gameObject, new Vector3(0, CardY, 0));
        cemetery.pileModel = CardView(pile, power);
        cemetery.pileModel.isDraggable = false;
        cemetery.pileModel.defaultPosition = pile.transform.position;
        pile.SetActive(false);
        gameUI.cemetery = cemetery;

        // Spy and steal lay the target's cards out here; its button finishes.
        var viewer = Ev(New<CardsViewerSelector>("Viewer", b));
        viewer.locator = Obj("Locator", viewer.gameObject, new Vector3(0, ZoomY, 150)).transform;
        viewer.controller = Add<Animator>(viewer.gameObject);
        viewer.buttonText = Btn3D<RealButton3D>("ViewerFinish", viewer.gameObject, new Vector3(0, ButtonY, -340), viewer.OnFinished, new Vector3(200, 2, 60)).text;
        gameUI.viewerSelector = viewer;

        var billboard = New<Billboard>("Billboard", b);
        billboard.transform.localPosition = new Vector3(0, 0, 640);
        billboard.controller = Add<Animator>(billboard.gameObject);
        billboard.locator1 = Obj("Locator1", billboard.gameObject, new Vector3(0, CardY, 0)).transform;
        billboard.locator2 = Obj("Locator2", billboard.gameObject, new Vector3(0, CardY, 0)).transform;
        foreach (ECardType type in new[] { ECardType.ATK, ECardType.DEF, ECardType.SPECIAL, ECardType.NONE })
        {
            GameObject model = Prefab("Message" + type);
            var widget = Add<BillboardWidget>(model);
            widget.textWithIcone = Label3D("Banner", model);
            billboard.models.Add(new Billboard.BillboardCustom { model = widget, type = type });
        }
        gameUI.billboard = billboard;

        Button pause = Btn("PauseGame", a_ui, menu.GoToPause, "IG_BTN_PAUSE");
        pause.gameObject.SetActive(false);
        gameUI.returnBtn = pause.gameObject;
    }

    /// <summary>The view of a card: texts, frames by type, power sockets, a collider for taps and drags.</summary>
    static CardUI CardView(GameObject a_go, PowerWidget a_power)
    {
        var ui = Ev(Add<CardUI>(a_go));
        ui.layerName = "DropZone";
        var size = Add<SizeWidget>(a_go);
        Set(size, "topLeft", Obj("TopLeft", a_go, new Vector3(-55, 0, 75)));
        Set(size, "bottomRight", Obj("BottomRight", a_go, new Vector3(55, 0, -75)));
        Set(ui, "size", size);
        ui.title = Label3D("CardTitle", a_go);
        ui.description = Label3D("CardText", a_go);
        ui.image = New<SpriteRenderer>("CardImage", a_go);
        ui.valueText = Label3D("CardValue", a_go);
        ui.defaultCustomization = new CardUI.CardCustom { type = ECardType.NONE, customization = Obj("Frame", a_go) };
        foreach (ECardType type in new[] { ECardType.ATK, ECardType.COMBO, ECardType.DEF, ECardType.SPECIAL, ECardType.ATK_SPECIAL, ECardType.DEF_SPECIAL })
            ui.customizations.Add(new CardUI.CardCustom { type = type, customization = Obj("Frame" + type, a_go) });
        ui.selectedParticules.Add(New<ParticleSystem>("Selected", a_go));
        for (int i = 0; i < 3; i++)
        {
            ui.powerGems.Add(Obj("Gem" + (i + 1), a_go));
            ui.powerSocket.Add(Obj("Socket" + (i + 1), a_go, new Vector3(-30 + 30 * i, 1, 60)).transform);
        }
        ui.powerPrefab = a_power;
        ui.set = a_power.set;
        ui.dashedLine = Obj("DashedLine", a_go);
        ui.dashedLine.SetActive(false);
        ui.underCardsDisplacement = new Vector3(30, 1, -40);
        GameObject col = Obj("CardCollider", a_go);
        var box = Add<BoxCollider>(col);
        box.size = new Vector3(110, 2, 150);
        ui.cardCollider = box;
        Add<Button3D>(col).onClick.AddListener(ui.OnClickDetected);
        New<MeshRenderer>("Mesh", a_go);
        ui.tinter = Add<TintObject>(a_go);
        ui.darkColor = new Color(0.5f, 0.5f, 0.5f);
        Listen(a_go, "onPowerAnimationFinished", ui.OnPowerArrived);
        return ui;
    }

    /// <summary>A player's panel: a target for the target widgets and a button opening the player's display.</summary>
    static T Panel<T>(GameObject a_go, int a_layer) where T : AHandUI
    {
        a_go.layer = a_layer;
        Add<BoxCollider>(a_go).size = new Vector3(140, 2, 110);
        var dropzone = Ev(Add<DropZone>(a_go));
        dropzone.locator = Obj("Locator", a_go, new Vector3(0, 1, 0)).transform;
        T ui = Add<T>(a_go);
        Add<Button3D>(a_go).onClick.AddListener(ui.OnClick);
        TextMeshPro name = Label3D("PlayerName", a_go), life = Label3D("PlayerLives", a_go);
        GameObject countries = Obj("Countries", a_go);
        Add<CountryWidget>(countries);
        TextMeshPro countryCount = Label3D("CountryCount", countries);
        GameObject hill = Obj("Epidemy", a_go), select = Obj("Selectable", a_go);
        if (ui is HandPrimaryUI p)
        {
            p.dropzone = dropzone;
            p.playerNameText = name;
            p.playerLifePointText = life;
            p.playerCountryCount = countryCount;
            p.countryCountGameObject = countries;
            p.hillFeedback = hill;
            p.selectTarget = select;
        }
        else if (ui is HandSecondaryUI s)
        {
            s.dropzone = dropzone;
            s.playerNameText = name;
            s.playerLifePointText = life;
            s.playerCardsCountText = Label3D("PlayerCards", a_go);
            s.playerCountryCount = countryCount;
            s.countryCountGameObject = countries;
            s.sleepingFeedback = Obj("Asleep", a_go);
            s.hillFeedback = hill;
            s.drinkingIcon = Named("icon_drinking");
            s.notDrinkingIcon = Named("icon_water");
            s.isDrinkingSpriteRenderer = New<SpriteRenderer>("Drinking", a_go);
            s.selectTarget = select;
        }
        return ui;
    }

    // ---- the screens ----

    static void BuildScreens(GameObject a_ui)
    {
        GameUI u = gameUI;
        UnityAction shake = u.dropZone.Shake;

        u.firstScreen = Choices<ScreenChoices>("FirstScreen", a_ui, "IG_SCREEN_FIRST", "Start", "IG_BTN_START");
        // The phone goes to the next player: Ready clears what the last one left on the table (drop
        // zone, panels, messages), then goes on.
        u.playerTurn = Choices<ScreenPlayerTurn>("PlayerTurn", a_ui, null);
        u.playerTurn.body = Body(u.playerTurn);
        Btn("Ready", u.playerTurn.gameObject, u.ResetGameElements, "IG_BTN_READY").onClick.AddListener(Indexed(u.playerTurn.gameObject, 0, u.playerTurn.OnChoice));

        var atk = GameScreen<ScreenSelectCardsAtk>("SelectAtk", a_ui);
        // The target hides itself on Awake; the scene holds it awakened and shown with its screen.
        // Dropped on a panel it finishes the attack on that player, elsewhere it clears the target
        // and finishes (cards on the board and no target: the table shakes).
        TargetDraggableWidget target = atk.targetDraggable = TargetWidget(Obj("Target"));
        target.transform.SetParent(atk.transform, false);
        target.transform.localPosition = new Vector3(460, CardY, -350);
        target.defaultPosition = target.transform.position;
        target.gameObject.SetActive(true);
        target.onDragStart.AddListener(() => atk.OnTargetSelectorDrag(target));
        target.onDropSucess.AddListener(() =>
        {
            atk.OnTargetSelected(target);
            atk.OnFinished();
            target.drop.StopCoroutine(target.currentMovement);
            target.Reset();
        });
        target.onDropFail.AddListener(() => { atk.OnTargetDeselected(target); atk.OnFinished(); });
        atk.buttonLeft = ScreenButton(atk.gameObject, "AtkPass", -270, atk.OnFinished, "IG_BTN_ATK_PASS");
        atk.buttonRight = ScreenButton(atk.gameObject, "AtkTarget", 270, atk.OnButtonClick, "IG_BTN_ATK_TARGET");
        atk.counter = Counter(atk.gameObject);
        atk.atkRank1 = SoundPlayer("SoundAtkRank1", atk.gameObject);
        atk.atkRank2 = SoundPlayer("SoundAtkRank2", atk.gameObject);
        atk.atkRank3 = SoundPlayer("SoundAtkRank3", atk.gameObject);
        atk.onActivateTargetFeedback.AddListener(shake);
        u.selectCardAtk = atk;

        // The selector's choice finishes the attack; the same screen without cards is the unused target screen.
        var targetScreen = GameScreen<ScreenSelectTargetAtk>("SelectTargetAtk", a_ui);
        targetScreen.counter = Counter(targetScreen.gameObject);
        targetScreen.atkRank1 = atk.atkRank1;
        targetScreen.atkRank2 = atk.atkRank2;
        targetScreen.atkRank3 = atk.atkRank3;
        targetScreen.onActivateTargetFeedback.AddListener(shake);
        var atkSelector = New<SelectTargetAtk>("TargetSelectorAtk", a_ui);
        atkSelector.screen = targetScreen;
        Selector(atkSelector, "IG_SELECT_TARGET_ATK", atkSelector.OnTargetSelected, atkSelector.OnValidate, atkSelector.Close);
        Set(atk, "targetSelector", atkSelector);

        var display = Choices<ScreenAtkDisplayDef>("DisplayDef", a_ui, null, "PlayDef", "IG_BTN_PLAY_DEF", "Drink", "IG_BTN_DRINK", "LoseLife", "IG_BTN_LOSE_LIFE");
        display.body = Body(display);
        display.buttonDrink = display.transform.Find("Drink").gameObject;
        u.displayDef = display;
        u.noCardDef = Choices<ScreenChoices>("NoCardDef", a_ui, "IG_SCREEN_NO_CARD_DEF", "Drink", "IG_BTN_DRINK", "LoseLife", "IG_BTN_LOSE_LIFE");
        u.selectDef = Choices<ScreenChoices>("SelectDef", a_ui, "IG_SCREEN_SELECT_DEF", "Drink", "IG_BTN_DRINK", "LoseLife", "IG_BTN_LOSE_LIFE");

        var defCards = GameScreen<ScreenSelectCardsDef>("SelectDefCards", a_ui);
        defCards.buttonLeft = ScreenButton(defCards.gameObject, "DefNone", -270, defCards.OnFinished, "IG_BTN_DEF_NONE");
        defCards.buttonRight = ScreenButton(defCards.gameObject, "DefPlay", 270, defCards.OnFinished, "IG_BTN_DEF_PLAY");
        defCards.counter = Counter(defCards.gameObject);
        u.selectCardsDef = defCards;

        u.defCanceledAtk = Choices<ScreenChoices>("DefCanceledAtk", a_ui, "IG_SCREEN_DEF_CANCELED_ATK", "Ok", "IG_BTN_OK");
        u.playerIsDrinking = Choices<ScreenChoices>("PlayerIsDrinking", a_ui, "IG_SCREEN_PLAYER_DRINKING", "Drank", "IG_BTN_DRANK", "Refuse", "IG_BTN_REFUSE");
        u.playerIsDead = Choices<ScreenPlayerIsDead>("PlayerIsDead", a_ui, null, "Ok", "IG_BTN_OK");
        u.playerIsDead.body = Body(u.playerIsDead);

        var finished = Choices<ScreenGameIsFinished>("GameIsFinished", a_ui, null, "Rematch", "IG_BTN_REMATCH", "QuitGame", "IG_BTN_QUIT", "Home", "IG_BTN_HOME");
        finished.body = Body(finished);
        finished.tieBreak = Label("TieBreak", finished.gameObject);
        u.gameIsFinished = finished;

        u.drawCard = GameScreen<ScreenDrawCard>("DrawCard", a_ui);
        LocLabel("Message", u.drawCard.gameObject, "IG_SCREEN_DRAW_CARD");

        var discard = GameScreen<ScreenDiscardCard>("DiscardCards", a_ui);
        discard.buttonFinish = ScreenButton(discard.gameObject, "DiscardFinish", 0, discard.OnFinished, "IG_BTN_DISCARD_FINISH");
        u.discardCards = discard;

        var special = GameScreen<ScreenSelectCardsSpecial>("SelectSpecial", a_ui);
        special.locator = Obj("Targets", special.gameObject, new Vector3(0, CardY, -330)).transform;
        special.buttonFinish = ScreenButton(special.gameObject, "SpecialFinish", -270, special.OnFinished, "IG_BTN_SPECIAL_FINISH");
        special.buttonPlay = ScreenButton(special.gameObject, "SpecialPlay", 270, special.OpenSelector, "IG_BTN_SPECIAL_PLAY");
        special.power3Slider = PowerBar(special.gameObject, "PowerBar3", 3);
        special.power4Slider = PowerBar(special.gameObject, "PowerBar4", 4);
        special.maxPower = IntVar("maxPower", 3);
        special.onContextChanged = Event("onContextChanged");
        special.queue = Asset<CardsQueued>("CardsQueued");
        special.onActivateTargetFeedback.AddListener(shake);
        var speSelector = New<SelectTargetSpe>("TargetSelectorSpe", a_ui);
        Selector(speSelector, "IG_SELECT_TARGET_SPE", speSelector.OnTargetSelected, speSelector.OnValidate, speSelector.Close);
        Set(special, "targetSelector", speSelector);
        u.selectCardSpecial = special;

        u.playerIsSleeping = Choices<ScreenChoices>("PlayerIsSleeping", a_ui, "IG_SCREEN_PLAYER_SLEEPING", "Ok", "IG_BTN_OK");
        u.playerHasEpimidy = Choices<ScreenChoices>("PlayerHasEpidemy", a_ui, "IG_SCREEN_PLAYER_EPIDEMY", "Drink", "IG_BTN_DRINK", "LoseLife", "IG_BTN_LOSE_LIFE");
        u.playerIsDrinkingWater = Choices<ScreenChoices>("PlayerIsDrinkingWater", a_ui, "IG_SCREEN_PLAYER_DRINKING_WATER", "Drank", "IG_BTN_DRANK");
        u.mirror = Choices<ScreenChoices>("MirrorReturn", a_ui, "IG_SCREEN_MIRROR", "Ok", "IG_BTN_OK");
        u.playerGiveAFullDrink = Choices<ScreenChoices>("PlayerGiveAFullDrink", a_ui, "IG_SCREEN_PLAYER_FULL_DRINK", "Drank", "IG_BTN_DRANK", "Refuse", "IG_BTN_REFUSE");

        var recap = Choices<ScreenRecap>("Recap", a_ui, "IG_SCREEN_RECAP", "Ok", "IG_BTN_OK");
        recap.locator = Obj("Lines", recap.gameObject).transform;
        recap.basicModel = Prefab("RecapLine");
        Label("Line", recap.basicModel);
        recap.stealModel = Prefab("RecapSteal");
        Img("Card", recap.stealModel);
        Label("Line", recap.stealModel);
        u.recap = recap;

        u.withoutDrinkingAtkTooStrong = Choices<ScreenChoices>("AtkTooStrong", a_ui, "IG_SCREEN_NO_DRINK_ATK_TOO_STRONG", "Ok", "IG_BTN_OK");
        u.withoutDrinkingAtkCanceled = Choices<ScreenChoices>("AtkCanceled", a_ui, "IG_SCREEN_NO_DRINK_ATK_CANCELED", "Ok", "IG_BTN_OK");

        var countries = GameScreen<ScreenNewCountry>("NewCountries", a_ui);
        LocLabel("Message", countries.gameObject, "IG_SCREEN_NEW_COUNTRY");
        countries.locator = Obj("Countries", countries.gameObject).transform;
        countries.model = CountryModel();
        Btn("Ok", countries.gameObject, countries.Hide, "IG_BTN_OK");
        u.newCountries = countries;

        u.lastTurn = Choices<ScreenChoices>("LastTurn", a_ui, "IG_SCREEN_LAST_TURN", "Ok", "IG_BTN_OK");
        u.cantPlayAnyCards = Choices<ScreenChoices>("CantPlay", a_ui, "IG_SCREEN_CANT_PLAY", "Ok", "IG_BTN_OK");
    }

    /// <summary>A hidden screen under GameUI.</summary>
    static T GameScreen<T>(string a_name, GameObject a_parent) where T : AScreen
    {
        T s = New<T>(a_name, a_parent);
        s.gameObject.SetActive(false);
        return s;
    }

    /// <summary>The text a screen fills itself (Choices makes it when the screen has no fixed text).</summary>
    static Text Body(ScreenChoices a_screen)
    {
        return a_screen.transform.Find("Body").GetComponent<Text>();
    }

    /// <summary>
    /// A choices screen with a text (ValueReplacer fills it each time it shows) and buttons given as
    /// name, label key pairs; each button reports its index.
    /// </summary>
    static T Choices<T>(string a_name, GameObject a_parent, string a_textKey, params string[] a_buttons) where T : ScreenChoices
    {
        T s = GameScreen<T>(a_name, a_parent);
        if (a_textKey != null)
            LocLabel("Message", s.gameObject, a_textKey);
        else
            Label("Body", s.gameObject);
        for (int i = 0; i < a_buttons.Length / 2; i++)
            Btn(a_buttons[2 * i], s.gameObject, Indexed(s.gameObject, i, s.OnChoice), a_buttons[2 * i + 1]);
        return s;
    }

    /// <summary>A call with a fixed argument, kept as the inspector keeps it (a relay on the screen).</summary>
    static UnityAction Indexed(GameObject a_go, int a_value, UnityAction<int> a_action)
    {
        var r = Add<IntRelay>(a_go);
        r.value = a_value;
        r.call.AddListener(a_action);
        return r.Invoke;
    }

    /// <summary>A labelled 3D button in the screens' row.</summary>
    static RealButton3D ScreenButton(GameObject a_screen, string a_name, float a_x, UnityAction a_action, string a_key)
    {
        var b = Btn3D<RealButton3D>(a_name, a_screen, new Vector3(a_x, ButtonY, -250), a_action, buttonSize);
        Add<Localize>(b.text.gameObject).key = a_key;
        return b;
    }

    static TextMeshPro Counter(GameObject a_screen)
    {
        TextMeshPro t = Label3D("Counter", a_screen);
        t.transform.localPosition = new Vector3(0, ButtonY, -250);
        return t;
    }

    /// <summary>The special cards' power budget: one step per point, lit as tokens arrive.</summary>
    static ProgressBarWidget PowerBar(GameObject a_screen, string a_name, int a_count)
    {
        var bar = New<ProgressBarWidget>(a_name, a_screen);
        bar.transform.localPosition = new Vector3(-480, CardY, -60);
        for (int i = 0; i < a_count; i++)
            bar.steps.Add(Obj("Step" + (i + 1), bar.gameObject, new Vector3(0, 0, 60 * i)));
        Listen(bar.gameObject, "onPowerAnimationFinished", bar.OnPowerArrived);
        return bar;
    }

    /// <summary>A target chooser panel: one button per possible target, validate and cancel.</summary>
    static void Selector(MonoBehaviour a_selector, string a_key, Action<SelectTargetButton> a_onPress, UnityAction a_validate, UnityAction a_close)
    {
        GameObject go = a_selector.gameObject;
        Set(a_selector, "txt", Label("Prompt", go));
        Set(a_selector, "key", a_key);
        var buttons = new SelectTargetButton[7];
        for (int i = 0; i < buttons.Length; i++)
        {
            Button b = Btn("Target" + (i + 1), go);
            var t = Add<SelectTargetButton>(b.gameObject);
            Set(t, "playerName", Label("TargetName", b.gameObject));
            Set(t, "lifeTxt", Label("TargetLives", b.gameObject));
            Set(t, "countryFlag", Img("TargetFlag", b.gameObject));
            Set(t, "epidemy", Img("TargetEpidemy", b.gameObject));
            Set(t, "btnPressedSprite", Named("target_pressed"));
            Set(t, "btnReleaseSprite", Named("target_released"));
            b.onClick.AddListener(() => a_onPress(t));
            b.gameObject.SetActive(false);
            buttons[i] = t;
        }
        Set(a_selector, "selectButtons", buttons);
        Button validate = Btn("Validate", go, a_validate, "IG_BTN_VALIDATE");
        Set(a_selector, "validateButton", validate);
        Btn("Cancel", go, a_close, "IG_BTN_CANCEL");
        go.SetActive(false);
    }

    /// <summary>Gives a component's serialized UnityEvents that are still null an empty event, as Unity's serializer does.</summary>
    static T Ev<T>(T a_component) where T : Component
    {
        for (Type t = a_component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(a_component) == null
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    f.SetValue(a_component, Activator.CreateInstance(f.FieldType));
            }
        }
        return a_component;
    }
}

/// <summary>Relays a call with a value set in the scene (a button passing its index, see Scene.Choices).</summary>
class IntRelay : MonoBehaviour
{
    public int value;
    public UnityEvent<int> call = new UnityEvent<int>();
    public void Invoke() => call.Invoke(value);
}
