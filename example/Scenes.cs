// The host's part of the engine: each scene's objects, components and inspector values, as the
// engine would load them from the scene files, built in code and registered by scene name.
using System;
using System.Linq;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The scene Program loads first; it must match a name registered below.
    /// </summary>
    public const string First = "MainMenu";

    public static void RegisterAll()
    {
        // Each name maps to a builder that creates that scene's objects. offline, game1on1 and
        // game4players all use Board, the last two through Match, and the three shop names share
        // Purchase.
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("SelectMode", SelectMode);
        Host.RegisterScene("betting", Betting);
        Host.RegisterScene("offline", () => Board(false));
        Host.RegisterScene("GameOver", GameOver);
        Host.RegisterScene("Settings", Settings);
        Host.RegisterScene("Profile", Profile);
        Host.RegisterScene("PurchaseCoins", () => Purchase("PurchaseCoins"));
        Host.RegisterScene("PurchaseDiamonds", () => Purchase("PurchaseDiamonds"));
        Host.RegisterScene("AddingCoin", () => Purchase("AddingCoin"));
        Host.RegisterScene("DiceStore", DiceStore);
        // Prize is only a canvas with a Back button whose sceneName is Prize.
        Host.RegisterScene("Prize", () => Add<UIButtonCS>(Button("Back", Obj("PrizeCanvas")), b => b.sceneName = "Prize"));
        Host.RegisterScene("Helping", Helping);
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("game1on1", () => Match(false));
        Host.RegisterScene("game4players", () => Match(true));
    }

    /// <summary>
    /// Creates a named object, parents it when a parent is given and sets its active flag; passing
    /// false builds it hidden, as MainPanel is.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The inspector callback runs right after AddComponent and before Add returns. The loops below
    /// rely on this, since their lambdas read the loop variable at that moment.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        T c = go.AddComponent<T>();
        inspector?.Invoke(c);
        return c;
    }

    /// <summary>
    /// These sprites carry only a name, which other code reads back, as Program does with the dice
    /// face.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Names are numbered from 1: Arts("dice", 6) gives dice1 to dice6 at indexes 0 to 5.
    /// </summary>
    static Sprite[] Arts(string prefix, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Art(prefix + (i + 1));
        return sprites;
    }

    /// <summary>
    /// Every button gets an Image and a Button component; callers find the Button by type, as
    /// BetButtons does.
    /// </summary>
    static GameObject Button(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        Add<Image>(go);
        Add<Button>(go);
        return go;
    }

    /// <summary>
    /// Creates a child object holding only the given graphic, such as a Text or an Image, and
    /// returns that component.
    /// </summary>
    static T Labelled<T>(string name, GameObject parent) where T : Graphic
    {
        return Add<T>(Obj(name, parent));
    }

    /// <summary>
    /// The first scene: the services that live from the start and the main menu. The billing
    /// helper (OpenIABTest) is not kept across scenes, so it lives in the shop overlays.
    /// </summary>
    public static void MainMenu()
    {
        Add<GameInfo>(Obj("GameInfo"));
        // All nine clip fields are filled; AudioController reads Music in its Awake to set up the
        // looping source.
        Add<AudioController>(Obj("AudioController"), a =>
        {
            a.ButtonSound = new AudioClip { name = "button" };
            a.CheckboxSound = new AudioClip { name = "checkbox" };
            a.DiceRollSound = new AudioClip { name = "diceroll" };
            a.MyTurnSound = new AudioClip { name = "myturn" };
            a.OppTurnSound = new AudioClip { name = "oppturn" };
            a.MatchSound = new AudioClip { name = "match" };
            a.MoveSound = new AudioClip { name = "move" };
            a.PingSound = new AudioClip { name = "ping" };
            a.Music = new AudioClip { name = "music" };
        });
        // AdsSettings and MyChartboost share the one AdsSettings object.
        GameObject ads = Obj("AdsSettings");
        Add<AdsSettings>(ads);
        Add<MyChartboost>(ads);
        Add<UnityAds>(Obj("UnityAds"));
        GameObject pun = Obj("PUNMenu");
        // PUNMenu's PhotonView takes ID 1 and Match gives the race manager's view ID 2, so the two
        // never share an ID.
        Add<PhotonView>(pun, v => v.viewID = 1);
        Add<PUNMenu>(pun);
        Add<SupportLogger>(Obj("SupportLogger"));
        GameObject web = Obj("WebManager");
        Add<WebManager>(web, w =>
        {
            // The texture targets are children of the WebManager object; FadeTexture and
            // FallingTexture hold two each, and Program checks entry 0 of both.
            w.lobbyTexture = Add<UITexture>(Obj("LobbyTexture", web));
            w.promoTexture = Add<UITexture>(Obj("PromoTexture", web));
            w.FadeTexture = new[] { 0, 1 }.Select(i => Add<UITexture>(Obj("Fade" + i, web))).ToArray();
            w.FallingTexture = new[] { 0, 1 }.Select(i => Add<UITexture>(Obj("Falling" + i, web))).ToArray();
            w.ReelMaterial = new Material { name = "Reel" };
        });
        Add<QuitOnEscapeOrBack>(Obj("QuitOnEscapeOrBack"));

        GameObject canvas = Obj("Canvas");
        // MainPanel starts inactive and is handed straight to connectinglobby below.
        GameObject main = Obj("MainPanel", canvas, false);
        Add<UIMenuManager>(main);
        // Free and FB get no UIButtonCS; Program calls UIMenuManager's OnClickFreeButton and
        // OnClickFBButton directly.
        Button("Free", main);
        Button("FB", main);
        Add<UIButtonCS>(Button("Settings", main), b => b.sceneName = "Settings");
        Add<UIButtonCS>(Button("Profile", main), b => b.sceneName = "Profile");
        Add<UIButtonCS>(Button("Coins", main), b => b.sceneName = "PurchaseCoins");
        Add<UIButtonCS>(Button("Diamonds", main), b => b.sceneName = "PurchaseDiamonds");
        // DiceStore, RateUs and Video get a UIButtonCS with no sceneName set.
        Add<UIButtonCS>(Button("DiceStore", main));
        Add<UIButtonCS>(Button("RateUs", main));
        Add<UIButtonCS>(Button("Video", main));
        Add<connectinglobby>(Obj("ConnectingPanel", canvas), c => c.MainPanel = main);
    }

    /// <summary>The mode select: each SelectModeCS button picks its mode by its object's name.</summary>
    public static void SelectMode()
    {
        GameObject canvas = Obj("Canvas");
        // The object names are the mode names, and Program looks these four up by the same names.
        foreach (string mode in new[] { "1on1", "4players", "offline", "friendmode" })
            Add<SelectModeCS>(Button(mode, canvas));
        Add<UIButtonCS>(Button("Settings", canvas), b => b.sceneName = "Settings");
        Add<UIButtonCS>(Button("Profile", canvas), b => b.sceneName = "Profile");
        Add<UIButtonCS>(Button("Coins", canvas), b => b.sceneName = "PurchaseCoins");
        Add<UIButtonCS>(Button("DiceStore", canvas));
    }

    /// <summary>
    /// Bet amounts in rising order, from 500 to 3000000, shared by both betting panels.
    /// </summary>
    public static readonly int[] BetAmounts = { 500, 5000, 25000, 500000, 3000000 };

    /// <summary>The betting overlay: the online panel (BettingCS) and the offline one (BettingOfflineCS).</summary>
    public static void Betting()
    {
        GameObject canvas = Obj("BettingCanvas");
        GameObject online = Obj("Betting", canvas);
        Add<BettingCS>(online, b =>
        {
            b.pvpPanel = Obj("PvPPanel", online);
            b.fourPanel = Obj("FourPanel", online);
            b.betAmount = Labelled<Text>("BetAmount", online);
            b.aBetAmounts = BetAmounts;
            b.BetButtons = BetButtons(online);
        });

        GameObject offline = Obj("BettingOffline", canvas);
        Add<BettingOfflineCS>(offline, b =>
        {
            b.betAmount = Labelled<Text>("BetAmount", offline);
            b.aBetAmounts = BetAmounts;
            b.SpCheck = Art("check");
            b.SpNonCheck = Art("nocheck");
            b.PlayerIcons = Arts("seaticon", 4);
            // The index is the player count: only 2, 3 and 4 are filled, from Players2 to
            // Players4, so 0 and 1 stay null.
            b.PlayerCheckBoxs = new Image[5];
            for (int n = 2; n <= 4; n++) b.PlayerCheckBoxs[n] = Labelled<Image>("Players" + n, offline);
            b.PlayerList = new GameObject[4];
            b.PlayerCheckIcons = new Image[4];
            // Row i holds a seat icon, a Name text and a NameInput whose InputPlayer gets that
            // label and offline player id i.
            for (int i = 0; i < 4; i++)
            {
                GameObject row = Obj("PlayerRow" + (i + 1), offline);
                b.PlayerList[i] = row;
                b.PlayerCheckIcons[i] = Labelled<Image>("SeatIcon", row);
                Text label = Labelled<Text>("Name", row);
                GameObject field = Obj("NameInput", row);
                Add<InputField>(field);
                // Add runs this callback at once, so i is read at its current value, 0 to 3, and
                // not after the loop ends.
                Add<InputPlayer>(field, p => { p.PlayerName = label; p.OfflinePlayerID = i; });
            }
            b.BetButtons = BetButtons(offline);
        });
    }

    static Button[] BetButtons(GameObject parent)
    {
        // Three buttons in the order Classic, Master, Quick; the array holds their Button
        // components.
        return new[] { "Classic", "Master", "Quick" }.Select(n => Button(n, parent).GetComponent<Button>()).ToArray();
    }

    /// <summary>
    /// The ring square where each seat's route starts: seat 0 at 0, seat 1 at 39, seat 2 at 26 and
    /// seat 3 at 13.
    /// </summary>
    static readonly int[] SeatOffsets = { 0, 39, 26, 13 };

    /// <summary>
    /// Square n sits at angle n*2π/52 on a circle of the given radius; with radius 7, square 13
    /// lands at (0, 7) and square 26 at (-7, 0).
    /// </summary>
    static Vector3 Ring(int square, float radius = 7f)
    {
        double a = square * 2 * Math.PI / 52;
        return new Vector3((float)(radius * Math.Cos(a)), (float)(radius * Math.Sin(a)));
    }

    /// <summary>
    /// The board: four routes of 58 squares (the 52 loop squares from the seat's start, then its
    /// six-square home lane, the last with four slots), four seats of four tokens and their dice
    /// messages, four player panels with their dice buttons, and the GameManager.
    /// </summary>
    public static GameObject Board(bool online)
    {
        GameObject board = Obj("Board");
        RouteCS[] routes = new RouteCS[4];
        for (int p = 0; p < 4; p++)
        {
            GameObject route = Obj("Route" + p, board);
            // Route square i of seat p is ring square (i + offset) mod 52: for seat 1, square 20
            // is ring square 59 mod 52 = 7.
            for (int i = 0; i < 52; i++) Obj("Square" + i, route).transform.position = Ring((i + SeatOffsets[p]) % 52);
            for (int j = 0; j < 6; j++)
            {
                GameObject square = Obj("Square" + (52 + j), route);
                // The lane squares lie on the ray of ring square (50 + offset) mod 52, two before
                // the seat's start, at radii 6 down to 1, so Square52 is outermost and Square57
                // nearest the centre.
                square.transform.position = Ring((50 + SeatOffsets[p]) % 52, 6f - j);
                // Only the last lane square, Square57, gets four slots, spaced 0.1 apart along x.
                if (j == 5)
                    for (int k = 0; k < 4; k++) Obj("Slot" + k, square).transform.position = square.transform.position + new Vector3(0.1f * k, 0.1f);
            }
            // RouteCS is added only once all 58 squares exist as children of the route.
            routes[p] = Add<RouteCS>(route);
        }

        // One dice sprite array is shared by every panel's NumberSp and by the GameManager's
        // DiceSprites.
        Sprite[] diceSprites = Arts("dice", 6);
        GameObject canvas = Obj("GameCanvas");
        GameObject[] panels = new GameObject[4];
        Player[] players = new Player[4];
        for (int p = 0; p < 4; p++)
        {
            GameObject panel = Obj("PlayerUI" + p, canvas);
            Add<Image>(panel);
            GameObject diceButton = Button("DiceButton" + p, panel);
            Animator animator = Add<Animator>(diceButton);
            GameObject hand = Obj("Hand", diceButton);
            Add<HandAnim>(hand);
            // ActiveUser is the panel's seat index p, and the Hand child goes into the hand field.
            Add<ButtonCS>(diceButton, b => { b.ActiveUser = p; b.hand = hand; });
            GameObject emodi = Obj("Emodi", panel);
            GameObject bubble = Obj("Bubble", emodi);
            Labelled<Text>("Text", bubble);
            PlayerUI ui = Add<PlayerUI>(panel, u =>
            {
                u.ProfileName = Labelled<Text>("Name", panel);
                u.ProfileImage = Labelled<Image>("Photo", panel);
                u.unitImage = new[] { 0, 1, 2 }.Select(k => Labelled<Image>("Rolled" + k, panel)).ToArray();
                u.EmodiImage = Add<Image>(emodi);
                u.EmodiTextures = Arts("emoji", 6);
                u.dButton = diceButton;
                u.dAnimator = animator;
                u.NumberSp = diceSprites;
            });
            panels[p] = panel;

            GameObject seat = Obj("Seat" + p, board);
            players[p] = Add<Player>(seat, pl =>
            {
                pl.PlayerID = p;
                pl._playerUI = ui;
                pl.units = new UnitCS[4];
                for (int uid = 0; uid < 4; uid++)
                {
                    GameObject token = Obj("Token" + p + "_" + uid, seat);
                    // Tokens start beside ring square SeatOffsets[p] at radius 9, outside the
                    // ring, in a 2 by 2 grid: uid 0 at offset (0, 0) and uid 3 at (0.5, 0.5).
                    token.transform.position = Ring(SeatOffsets[p], 9f) + new Vector3(0.5f * (uid % 2), 0.5f * (uid / 2));
                    token.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                    GameObject message = Obj("Message", token);
                    // Each token's Message holds Num1 to Num3, each with a ChooseNumber tagged
                    // with the token's id.
                    for (int n = 1; n <= 3; n++)
                    {
                        GameObject num = Obj("Num" + n, message);
                        Add<SpriteRenderer>(num);
                        int owner = uid;
                        Add<ChooseNumber>(num, c => c.parentUid = owner);
                    }
                    // MeshRenderer and HighlightableObject are on the token before UnitCS is
                    // added; Program reads HighlightableObject.flashing to pick a token to tap.
                    Add<MeshRenderer>(token);
                    Add<HighlightableObject>(token);
                    int id = uid;
                    pl.units[uid] = Add<UnitCS>(token, u =>
                    {
                        u.uID = id;
                        u.matToken = new Texture { name = "joint" };
                        u.matNoToken = new Texture { name = "token" };
                    });
                }
            });
        }

        // The GameManager is created last, once the panels, players and routes exist, and seat 0
        // is set as MyPlayerID.
        GameObject manager = Obj("GameManager");
        Add<GameManager>(manager, g =>
        {
            g.PlayerUI = panels;
            g.players = players;
            g.routes = routes;
            g.MyPlayerID = 0;
            g.DiceSprites = diceSprites;
        });
        // Returned so that Match can reach the manager from the board it builds.
        return manager;
    }

    /// <summary>The game-over screen: the winner and the coins.</summary>
    public static void GameOver()
    {
        GameObject canvas = Obj("GameOverCanvas");
        Add<GameOverManager>(canvas, g =>
        {
            g.winner = Add<UILabel>(Obj("Winner", canvas));
            g.Coins = Add<UILabel>(Obj("Coins", canvas));
        });
        Button("Home", canvas);
    }

    /// <summary>
    /// Adds a Back button whose UIButtonCS sceneName is the overlay's own name, as every overlay
    /// builder here does.
    /// </summary>
    static void Back(string overlay, GameObject parent)
    {
        Add<UIButtonCS>(Button("Back", parent), b => b.sceneName = overlay);
    }

    /// <summary>The settings overlay: a switch for each of sound, music, notification and vibration.</summary>
    public static void Settings()
    {
        GameObject canvas = Obj("SettingsCanvas");
        Add<SettingCS>(canvas);
        // One toggle per ButtonType value; the value X gives the object name X and the sprite
        // names XOn and XOff.
        foreach (ToggleButtonCS.ButtonType type in Enum.GetValues(typeof(ToggleButtonCS.ButtonType)))
        {
            GameObject toggle = Button(type.ToString(), canvas);
            Add<ToggleButtonCS>(toggle, t =>
            {
                t.buttonType = type;
                t.TextureOn = Art(type + "On");
                t.TextureOff = Art(type + "Off");
            });
        }
        Back("Settings", canvas);
    }

    /// <summary>The profile overlay: the player's name, money and record.</summary>
    public static void Profile()
    {
        GameObject canvas = Obj("ProfileCanvas");
        Add<ProfileManager>(canvas, p =>
        {
            p.ProfilePicture = Labelled<Image>("Picture", canvas);
            p.ProfileName = Labelled<Text>("Name", canvas);
            p.TCoin = Labelled<Text>("Coins", canvas);
            p.TDiamond = Labelled<Text>("Diamonds", canvas);
            // FBButton is a whole button object, not a label.
            p.FBButton = Button("FBLogin", canvas);
            p.TLevel = Labelled<Text>("Level", canvas);
            p.TTotalEarning = Labelled<Text>("TotalEarning", canvas);
            p.TCurrentGold = Labelled<Text>("CurrentGold", canvas);
            p.TGamesWon = Labelled<Text>("GamesWon", canvas);
            p.TWinrate = Labelled<Text>("Winrate", canvas);
            p.TWins1vs1 = Labelled<Text>("Wins1vs1", canvas);
            p.TWins4 = Labelled<Text>("Wins4", canvas);
        });
        Back("Profile", canvas);
    }

    /// <summary>A shop overlay: the billing helper and its product buttons in a scrolling list.</summary>
    public static void Purchase(string overlay)
    {
        GameObject canvas = Obj(overlay + "Canvas");
        // PurchaseManager sits on the canvas and OpenIABTest on a child of its own.
        Add<PurchaseManager>(canvas);
        Add<OpenIABTest>(Obj("OpenIABTest", canvas));
        GameObject list = Obj("ProductList", canvas);
        Add<UnityEngine.UI.ScrollRect>(list);
        // Twelve product buttons, Product0 to Product11, sit under the ScrollRect, each with a
        // ButtonInsideScrollList.
        for (int id = 0; id < 12; id++)
            Add<ExitGames.UtilityScripts.ButtonInsideScrollList>(Button("Product" + id, list));
        Back(overlay, canvas);
    }

    /// <summary>The dice store: one roll a day fills the next of three prize slots.</summary>
    public static void DiceStore()
    {
        GameObject canvas = Obj("DiceStoreCanvas");
        GameObject roller = Button("DiceRoll", canvas);
        Add<Animator>(roller);
        Add<DiceStoreManager>(canvas, d =>
        {
            d.DiceImages = new[] { 0, 1, 2 }.Select(i => Labelled<Image>("Slot" + i, canvas)).ToArray();
            // Index 0 is the blank sprite, followed by face1 to face6, so index n shows face n.
            d.DiceSprites = new[] { Art("blank") }.Concat(Arts("face", 6)).ToArray();
            d.DiceRollButton = roller;
        });
        Button("Prize", canvas);
        Back("DiceStore", canvas);
    }

    /// <summary>The rules overlay: Classic, Quick and Master panels, each an image with a title and two texts.</summary>
    public static void Helping()
    {
        GameObject canvas = Obj("HelpCanvas");
        // Modes are in the order Classic, Quick, Master, and each panel is built inside the Select
        // as the array is made.
        Add<HelpManager>(canvas, h => h.Modes = new[] { "Classic", "Quick", "Master" }.Select(mode =>
        {
            GameObject panel = Obj(mode, canvas);
            Add<Image>(panel);
            Labelled<Image>("Title", panel);
            Labelled<Text>("Rules", panel);
            Labelled<Text>("Example", panel);
            return panel;
        }).ToArray());
        GameObject back = Button("Back", canvas);
        Add<UIButtonCS>(back, b => b.sceneName = "Helping");
        // TextButtonTransition sits on a Label child of the Back button.
        Add<ExitGames.UtilityScripts.TextButtonTransition>(Obj("Label", back));
    }

    /// <summary>The matchmaking screen: its state label, the connection status and Back.</summary>
    public static void Loading()
    {
        GameObject canvas = Obj("LoadingCanvas");
        Add<Loading>(canvas, l => l.State = Add<UILabel>(Obj("State", canvas)));
        Add<ShowStatusWhenConnecting>(Obj("Status", canvas), s =>
        {
            s.Skin = new GUISkin();
            // The skin holds one custom style, named Alphabetical.
            s.Skin.customStyles = new[] { new GUIStyle { name = "Alphabetical" } };
        });
        Button("Back", canvas);
    }

    /// <summary>An online match: the board (1-on-1 uses seats 0 and 2), the race manager, emoji, popups and the server time.</summary>
    public static void Match(bool fourPlayers)
    {
        GameManager manager = Board(true).GetComponent<GameManager>();
        // A 1-on-1 game hides seats 1 and 3 and their panels, leaving seats 0 and 2, whose starts
        // are 26 squares apart on the ring.
        if (!fourPlayers)
            foreach (int seat in new[] { 1, 3 })
            {
                manager.players[seat].gameObject.SetActive(false);
                manager.PlayerUI[seat].SetActive(false);
            }
        GameObject race = Obj("PUNRaceManager");
        Add<PhotonView>(race, v => v.viewID = 2);
        Add<PUNRaceManager>(race);

        GameObject emodi = Obj("EmodiManager");
        GameObject panel = Obj("EmodiPanel", emodi);
        // Eight Emodi texts: Emodi0 to Emodi5 are empty, and Emodi6 and Emodi7 read "Good game 6"
        // and "Good game 7".
        for (int i = 0; i < 8; i++) Labelled<Text>("Text", Obj("Emodi" + i, panel)).text = i < 6 ? "" : "Good game " + i;
        Add<EmodiManager>(emodi);

        GameObject popups = Obj("Popups");
        Add<PopupManager>(popups, p =>
        {
            p.Menu = Obj("Menu", popups);
            p.PopInfo1v1 = Obj("PopInfo1v1", popups);
            p.PopInfo4 = Obj("PopInfo4", popups);
        });
        Add<ServerTime>(Obj("ServerTime"));
    }
}
