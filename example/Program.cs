// The start: does the engine's part. It builds the three scenes of the build settings in code from
// the game's classes, wiring their serialized fields as the inspector would, loads the main menu
// and plays typed commands as the player's input.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    // Assets that the shop and the level share.
    public static Material floorMat, playerMat;

    public static void Main()
    {
        Start();
        string line;
        // Reads commands until the input ends; an exception from one command is printed and the
        // loop goes on with the next line.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    public static void Start()
    {
        // The materials exist before any scene is built because the shop and level builders hand
        // these same two instances to their components.
        floorMat = new Material { name = "FloorMat" };
        playerMat = new Material { name = "PlayerMat" };
        // AddScene only registers the builders, and LoadScene only marks index 0 as pending, so
        // nothing exists until a frame ends.
        SceneManager.AddScene(0, MainMenu);
        SceneManager.AddScene(1, ShopScene);
        SceneManager.AddScene(2, Level);
        SceneManager.LoadScene(0);
        // Frame one ends by building the main menu and calling Awake on it; frame two runs Start
        // and the first Update of each menu behaviour.
        Frames(2);
    }

    public static void Command(string line)
    {
        // The line splits into at most two words. For "click Some Name" the whole rest, "Some
        // Name", stays in words[1], and "frames 10" gives "frames" and "10".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // The fixed commands are matched on the trimmed line, so outer spaces are ignored, but
        // inner words must be one space apart.
        switch (line.Trim())
        {
            case "key space":
                // Engine.Frame clears the key at its end, so GetKeyDown sees it only in the Update
                // calls of this one frame.
                Input.keyDown = KeyCode.Space;
                Frames(1);
                break;
            case "touch":
                // This is one touch for one frame; Engine.Frame sets touchCount back to 0 at its
                // end.
                Input.touchCount = 1;
                Frames(1);
                break;
            case "land":
                // The land, fall and hit commands deliver their message at once and run no frame,
                // so their effects show only after a later frames command.
                Send("Player", "OnTriggerEnter", new Collider());
                break;
            case "fall":
                Send("DeathZone", "OnTriggerExit", new Collider());
                break;
            case "hit":
                // Only active objects are listed, so the level's inactive log template is skipped
                // and each spawned clone is hit.
                foreach (Log log in Object.FindObjectsOfType<Log>())
                {
                    log.gameObject.SendMessage("OnCollisionEnter", new Collision());
                }
                break;
            case "show":
                Show();
                break;
            default:
                // A count of 0 or less runs no frame, and a count that is not a whole number falls
                // through to the unknown command message.
                if (words.Length == 2 && words[0] == "frames" && int.TryParse(words[1], out int n))
                {
                    Frames(n);
                }
                else if (words.Length == 2 && words[0] == "click")
                {
                    Click(words[1]);
                }
                else
                {
                    Console.WriteLine("Unknown command: " + line);
                }
                break;
        }
    }

    private static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    private static void Send(string name, string message, object value)
    {
        // Find sees only active objects, so a hidden or destroyed target is reported as missing
        // instead of being messaged.
        GameObject g = GameObject.Find(name);
        if (g == null)
        {
            Console.WriteLine(name + " isn't there");
            return;
        }
        g.SendMessage(message, value);
    }

    // A click happens in one frame; a scene that it loads starts in the next.
    private static void Click(string name)
    {
        // The ?. turns a missing object into null, and an object without a Button also gives null,
        // so both end in the same message.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine(name + " isn't there");
            return;
        }
        // Listeners run in the order they were added: the builder's click first, then on store
        // buttons the purchase that IAPButton adds in its Start, so a store button buys nothing
        // before its first frame.
        button.onClick.Invoke();
        Frames(2);
    }

    private static void Show()
    {
        // This prints one line per active object in creation order, with its Text after a colon
        // when that text is not empty.
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            string text = t.GetComponent<Text>()?.text;
            Console.WriteLine(string.IsNullOrEmpty(text) ? t.gameObject.name : t.gameObject.name + ": " + text);
        }
        // A colour that was never set under this property prints as the default RGBA(0.000, 0.000,
        // 0.000, 0.000).
        Console.WriteLine("Floor colour " + floorMat.GetColor("Color_520B3D36") + ", player colour "
            + playerMat.GetColor("Color_520B3D36") + ", time scale " + Time.timeScale);
    }

    private static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        // The new object joins the engine's list at once, so it belongs to the scene whose builder
        // is running.
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        // This sets only the object's own flag; a child of an inactive parent stays inactive
        // whatever it is given here.
        g.SetActive(active);
        return g;
    }

    // Adds a component and sets its fields, private serialized ones too, as the inspector would.
    private static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        return Wire(g.AddComponent<T>(), fields);
    }

    private static T Wire<T>(T component, params object[] fields)
    {
        // The fields array holds name and value pairs: ("productId", "noads") sets productId to
        // "noads". An odd count runs past the end of the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // The field is looked up on T, public or not, but private fields of T's base classes
            // are not found. A name that T lacks gives null, the next line throws, and the scene
            // build stops. All values are set before Awake, which runs only after the builder
            // returns.
            FieldInfo field = typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            field.SetValue(component, fields[i + 1]);
        }
        return component;
    }

    private static Text Label(string name, Transform parent = null, bool active = true)
    {
        // The label's object carries the given name, and its Text starts empty until game code
        // sets it.
        return Add<Text>(Obj(name, parent, active));
    }

    private static GameObject NewButton(string name, Action click, Transform parent = null, bool active = true)
    {
        // The caption and the button share one object, so GetComponent<Text>() on a button gives
        // its caption, as ShopScene relies on.
        GameObject g = Label(name, parent, active).gameObject;
        // A null click adds nothing, because Delegate.Combine with null leaves the list as it was;
        // such a button does only what is added to it later.
        Add<Button>(g).onClick.AddListener(click);
        return g;
    }

    // The IAPButton through which a click on the button buys the product.
    private static void Store(GameObject button, string productId, Action<Product> complete, IAPGetter getter)
    {
        // The IAPButton sits on the button's own object, where its Start finds the Button to
        // listen to.
        IAPButton store = Add<IAPButton>(button, "productId", productId);
        store.onPurchaseComplete.AddListener(complete);
        store.onPurchaseFailed.AddListener(getter.BuyFailed);
    }

    // What every scene holds: the save, the ads and a scene loader with its pause menu.
    private static SceneLoader Common(GameObject pauseMenu)
    {
        // These objects are made first, so they come first in the engine's list and get Awake,
        // Start and Update before the rest of each scene.
        Add<SaveManager>(Obj("SaveManager"));
        Add<Ads>(Obj("Ads"));
        return Add<SceneLoader>(Obj("SceneLoader"), "pauseMenu", pauseMenu);
    }

    private static void MainMenu()
    {
        SceneLoader loader = Common(Obj("PauseMenu"));
        Add<Frames>(Obj("Frames"));
        Add<LevelText>(Obj("LevelText"), "levelText", Label("Level"), "nextLevelText", Label("NextLevel"), "highScoreText", Label("HighScore"));
        IAPGetter getter = Add<IAPGetter>(Obj("IAPGetter"));
        // This button has no click of its own; its purchase comes from the IAPButton that Store
        // adds.
        GameObject noAds = NewButton("NoAds", null);
        Store(noAds, "noads", getter.BuyNoAds, getter);
        Add<AdButton>(Obj("AdButton"), "adButton", noAds);
        Optimize optimize = Add<Optimize>(Obj("Optimize"), "post", Obj("PostProcessing"));
        Add<Singleton>(Obj("Decor"));
        NewButton("Play", loader.LoadLevel);
        NewButton("Shop", loader.LoadShop);
        NewButton("Graphics", optimize.Opt);
        // SaveManager.Instance is read when the button is clicked, not while the scene is built.
        NewButton("Music", () => SaveManager.Instance.MusicStatus());
    }

    private static void ShopScene()
    {
        SceneLoader loader = Common(Obj("PauseMenu"));
        Shop shop = Add<Shop>(Obj("Shop"));
        IAPGetter getter = Add<IAPGetter>(Obj("IAPGetter"));
        Transform colorPanel = Obj("ColorPanel").transform, boxPanel = Obj("BoxPanel").transform;
        // This makes ten colour and ten box buttons, Color0 to Color9 and Box0 to Box9, as
        // children of their panels; enumerating a panel's Transform yields them in that order.
        for (int i = 0; i < 10; i++)
        {
            NewButton("Color" + i, null, colorPanel);
            NewButton("Box" + i, null, boxPanel);
        }
        GameObject colorBuy = NewButton("ColorBuySet", shop.OnColorBuySet);
        GameObject textureBuy = NewButton("TextureBuySet", shop.OnTextureBuySet);
        NewButton("OtherColors", shop.OtherColors);
        // Both colour switch buttons start inactive, so neither Find nor a click reaches them
        // until something activates them.
        GameObject switchColor = NewButton("SwitchColor", shop.SetColorSwitch, null, false);
        GameObject switchBuy = NewButton("SwitchColorBuy", shop.EquipColorSwitch, null, false);
        Store(switchBuy, "colorswitch", getter.BuyColorSwitch, getter);
        NewButton("Menu", loader.MainMenu);
        // Shop is wired last because its fields point at buttons whose clicks already call Shop's
        // methods, so Shop had to exist before those buttons.
        Wire(shop, "floorMat", floorMat, "playerMat", playerMat, "colorPanel", colorPanel, "boxPanel", boxPanel,
            "colorPanelButtons", colorPanel.gameObject, "colorBuyButton", colorBuy, "switchColor", switchColor,
            "switchColorBuyButton", switchBuy, "boxObj", Obj("PreviewBox"), "coinAmount", Label("Coins"),
            "colorBuySetText", colorBuy.GetComponent<Text>(), "textureBuySetText", textureBuy.GetComponent<Text>(),
            "colorSwitchBuyText", switchBuy.GetComponent<Text>(), "colorSwitchText", Label("ColorSwitchText", null, false).gameObject,
            "texture", Enumerable.Range(0, 10).Select(i => new Texture { name = "Texture" + i }).ToArray());
    }

    private static void Level()
    {
        // The pause menu is made before Common so that the scene loader's pauseMenu field can
        // point at it and the Resume, Retry and Menu buttons can go under it.
        GameObject pauseMenu = Obj("PauseMenu");
        SceneLoader loader = Common(pauseMenu);
        AdsGetter ads = Add<AdsGetter>(Obj("AdsGetter"));
        Add<Frames>(Obj("Frames"));
        // The impact particles start inactive, so they neither run nor can be found until
        // something turns them on.
        GameObject impact = Obj("CollisionParticle", null, false);
        impact.AddComponent<ParticleSystem>();
        GameObject player = Obj("Player");
        player.AddComponent<Rigidbody>();
        Add<Player>(player, "jump", 10f, "downSpeed", -20f, "collisionParticle", impact, "playerMat", playerMat,
            "jumpSFX", new AudioClip { name = "Jump" }, "downSFX", new AudioClip { name = "Down" });
        Add<Floor>(Obj("Floor"), "floorMat", floorMat, "playerMat", playerMat, "brightnessSpeed", 0.5f);
        GameObject score = Obj("Score");
        score.AddComponent<TextMeshProUGUI>();
        Add<Score>(score, "fpsText", Add<TextMeshProUGUI>(Obj("FPS")));
        GameObject particles = Obj("Particles");
        particles.AddComponent<ParticleSystem>();
        Add<ParticleEffects>(particles, "timeBetweenEmissions", 0.5f);
        Add<Camera>(Obj("Main Camera"));
        GameObject pauseCanvas = Obj("PauseCanvas"), winCanvas = Obj("WinCanvas"), deathScreen = Obj("DeathScreen");
        GameObject pause = NewButton("Pause", loader.Pause, pauseCanvas.transform);
        NewButton("Resume", loader.Pause, pauseMenu.transform);
        NewButton("Continue", ads.DisplayRewardVideo, deathScreen.transform);
        // Retry and Menu exist twice, under the pause menu and under the death screen. Find
        // returns the first active one, so when both menus are showing, the pause menu's button is
        // clicked because it was made first.
        foreach (Transform menu in new[] { pauseMenu.transform, deathScreen.transform })
        {
            NewButton("Retry", loader.ReloadScene, menu);
            NewButton("Menu", loader.MainMenu, menu);
        }
        NewButton("Next", loader.LoadLevel, winCanvas.transform);
        GameObject winParticles = Obj("WinParticles", null, false);
        winParticles.AddComponent<ParticleSystem>();
        Add<LevelLoader>(Obj("LevelLoader"), "winCanvas", winCanvas, "pauseCanvas", pauseCanvas, "WinParticles", winParticles,
            "scoreToWinText", Label("ScoreToWin"), "levelCompleteText", Label("LevelComplete", winCanvas.transform),
            "totalGoldText", Label("TotalGold", winCanvas.transform), "totalGoldTextInGame", Label("Gold"),
            "addedCoinsText", Label("AddedCoins", winCanvas.transform));
        // The template log stays inactive, so it never updates and is never found; SpawnerRandom
        // copies it into active clones.
        GameObject log = Obj("Log", null, false);
        log.AddComponent<Renderer>();
        Add<Log>(log, "materials", new[] { new Material { name = "Log" }, new Material { name = "HitLog" } });
        // Logs land up to 3 units from the spawner in x and z after waits of 0.3 to 1 second,
        // which at the default 1/60 second per frame is about 18 to 60 frames.
        Add<SpawnerRandom>(Obj("Spawner"), "log", log, "range", 3f, "minTime", 0.3f, "maxTime", 1f);
        Add<Death>(Obj("DeathZone"), "deathScreen", deathScreen, "player", player, "pauseMenu", pause);
    }
}
