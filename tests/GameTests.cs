/*
 * Plays the game end to end by sending it text commands, then checks scene objects, the live save
 * and the save string written to PlayerPrefs. The constructor builds a fresh engine and save
 * folder for each test, and Dispose deletes that folder afterwards. Reads go through State, the
 * in-memory save, or Saved, which parses the stored string, so an assertion on Saved also proves
 * that a Save ran. Printed counts the game's console messages to check ad and store calls.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Each test starts the game as the start does, from a clean engine, a fresh save folder and a
// seeded Random, and plays it through the start's commands. The tests of one class run one at a time.
public class GameTests : System.IDisposable
{
    /// <summary>
    /// Shader property under which the floor and player materials hold their colour; the tests read
    /// it back with GetColor.
    /// </summary>
    private const string Colour = "Color_520B3D36";
    /// <summary>
    /// Collects everything the game prints from the constructor on, for Printed to search.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Engine.Reset();
        // A new temp folder per test keeps one test's save from reaching another; Dispose removes
        // it with its contents.
        PlayerPrefs.folder = Directory.CreateTempSubdirectory().FullName;
        Random.InitState(3);
        // Set before Program.Start so messages printed while the game starts are captured too.
        System.Console.SetOut(output);
        Program.Start();
    }

    public void Dispose() => Directory.Delete(PlayerPrefs.folder, true);

    private static SaveState State => SaveManager.Instance.state;
    /// <summary>
    /// Parsed again on every access, so it shows only what the last Save wrote; until then it can
    /// differ from State.
    /// </summary>
    private static SaveState Saved => Helper.Deserialize<SaveState>(PlayerPrefs.GetString("save"));
    /// <summary>
    /// The tests below find build index 0 after Menu, 1 after Shop and 2 after Play.
    /// </summary>
    private static int Scene => SceneManager.GetActiveScene().buildIndex;

    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    private static void Land(int times) => Run(Enumerable.Repeat("land", times).ToArray());
    private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    private static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Counts occurrences: output "a OI b OI" split on "OI" gives three parts, so 2; empty output
    /// gives one part, so 0.
    /// </summary>
    private int Printed(string text) => output.ToString().Split(text).Length - 1;

    [Fact]
    public void TheSaveOutlivesItsScenesIsReadBackAtTheNextStartAndResetStartsAfresh()
    {
        // A fresh save starts with ads, opti and music on and level 1.
        Assert.True(Saved.hasAds && Saved.opti && Saved.musicPlaying);
        Assert.Equal(1, Saved.level);
        FieldInfo[] fields = typeof(SaveState).GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            // Each bool is flipped and each other field is set to its index plus two, so the third
            // field gets 4 and the reload can be checked field by field against set values.
            fields[i].SetValue(State, fields[i].FieldType == typeof(bool) ? !(bool)fields[i].GetValue(State) : i + 2);
        }
        SaveState written = State;
        SaveManager manager = SaveManager.Instance;
        manager.Save();
        Run("click Shop");
        // The same SaveManager is still active after the scene load.
        Assert.Same(manager, SaveManager.Instance);
        Assert.True(manager.gameObject.activeInHierarchy);
        // The folder is kept, so after this restart the state can come only from the stored
        // string.
        Engine.Reset();
        Program.Start();
        // A new object shows that the state was read back from the string rather than the old
        // object being reused.
        Assert.NotSame(written, State);
        Assert.All(fields, f => Assert.Equal(f.GetValue(written), f.GetValue(State)));
        SaveManager.Instance.ResetSaveFile();
        Assert.False(PlayerPrefs.HasKey("save"));
        // Clicking Music makes the game save; level 1 in that save shows the reset state started
        // afresh.
        Run("click Music");
        Assert.Equal(1, Saved.level);
    }

    [Fact]
    public void TheMenuShowsTheLevelsAndHidesWhatTheSaveTurnsOff()
    {
        Assert.Equal("1", Text("Level"));
        Assert.Equal("2", Text("NextLevel"));
        Assert.True(Shown("NoAds") && Shown("Decor"));
        State.level = 4;
        State.hasAds = false;
        State.opti = false;
        SaveManager.Instance.Save();
        // Going to the shop and back reloads the menu, so it is redrawn from the changed save.
        Run("click Shop", "click Menu");
        Assert.Equal("4", Text("Level"));
        Assert.Equal("5", Text("NextLevel"));
        Assert.False(Shown("NoAds") || Shown("Decor"));
    }

    [Fact]
    public void TheBallJumpsOnTheGroundDropsInTheAirAndEachLandingScores()
    {
        Run("click Play");
        Rigidbody ball = GameObject.Find("Player").GetComponent<Rigidbody>();
        Floor floor = Object.FindObjectOfType<Floor>();
        ParticleSystem particles = GameObject.Find("Particles").GetComponent<ParticleSystem>();
        float turn = Turn(), emitted = Emitted(particles);
        // The first landing leaves the score at 0, and space on the ground sets an upward speed of
        // 10.
        Run("land", "key space");
        Assert.Equal("0", Text("Score"));
        Assert.Equal(10, ball.velocity.y);
        // One frame later the ball is airborne, and a touch sets a downward speed of 20.
        Run("frames 1", "touch");
        Assert.Equal(-20, ball.velocity.y);
        Assert.False(Shown("CollisionParticle(Clone)"));
        Land(4);
        Assert.True(Shown("CollisionParticle(Clone)"));
        Assert.Equal("4", Text("Score"));
        // Four scoring landings raise the brightness to 1.5, which scales the floor colour; the
        // player gets twice that.
        Assert.Equal(1.5f, floor.colorBrightness);
        Assert.Equal(Color.red * 1.5f, Program.floorMat.GetColor(Colour));
        Assert.Equal(Color.red * 1.5f * 2, Program.playerMat.GetColor(Colour));
        // For a turn about y, rotation.y over rotation.w gives half the angle in radians, so the
        // 360/π factor in Turn yields degrees. Here that is -1/6 degree per frame before any
        // score, and a different turn afterwards.
        Assert.Equal(-10 / 60f, turn, 3);
        Assert.NotEqual(turn, Turn(), 3);
        Assert.True(Emitted(particles) > emitted);
        // With the switch on, every landing sets the floor material to the floor colour times the
        // brightness, and within five landings some colour is not red.
        State.colorSwitch = true;
        Color[] colours = Enumerable.Range(0, 5).Select(i =>
        {
            Run("land");
            Assert.Equal(floor.GetColor() * floor.colorBrightness, Program.floorMat.GetColor(Colour));
            return floor.GetColor();
        }).ToArray();
        Assert.Contains(colours, c => !c.Equals(Color.red));
    }

    private static float Turn()
    {
        Transform camera = GameObject.Find("Main Camera").transform;
        float before = System.MathF.Atan2(camera.rotation.y, camera.rotation.w);
        Run("frames 1");
        return (System.MathF.Atan2(camera.rotation.y, camera.rotation.w) - before) * 360 / System.MathF.PI;
    }

    private static int Emitted(ParticleSystem particles)
    {
        int before = particles.particleCount;
        Run("frames 60");
        return particles.particleCount - before;
    }

    [Fact]
    public void ALandingAddsACoinOneTimeInThree()
    {
        Run("click Play");
        Land(12);
        // One coin in three over 12 landings averages 4; the range allows for chance.
        Assert.InRange(State.coins, 2, 6);
        // The save starts with no coins, so all coins here are this run's added ones.
        Assert.Equal(State.coins, State.addedCoins);
        Assert.Equal(State.coins.ToString(), Text("Gold"));
    }

    [Fact]
    public void TheTargetScoreFollowsTheLevel()
    {
        Run("click Play");
        // Pause then Retry reloads the level, so each new level's target is read. The pairs sit on
        // both sides of the steps at 10, 20 and 30.
        foreach ((int level, string target) in new[] { (9, "15"), (10, "20"), (20, "25"), (30, "30"), (49, "35") })
        {
            State.level = level;
            Run("click Pause", "click Retry");
            Assert.Equal(target, Text("ScoreToWin"));
        }
        State.level = 50;
        Run("click Pause", "click Retry");
        // At level 50 the target is any of three values.
        Assert.Contains(Text("ScoreToWin"), new[] { "30", "35", "40" });
    }

    [Fact]
    public void ReachingTheTargetCompletesTheLevelOnce()
    {
        Run("click Play");
        Land(16);
        // The win screen comes 150 to 170 frames after the target is reached.
        Run("frames 150");
        Assert.False(Shown("WinCanvas"));
        Run("frames 20");
        Assert.Equal("Level 1 Complete", Text("LevelComplete"));
        // TotalGold shows the coins held before this level's gains, then " +".
        Assert.Equal(State.coins - State.addedCoins + " +", Text("TotalGold"));
        Assert.Equal(State.addedCoins.ToString(), Text("AddedCoins"));
        Assert.False(Shown("PauseCanvas"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, Saved.level);
        // Later landings and frames leave the saved level at 2, so the level completes only once.
        Run("land", "frames 200");
        Assert.Equal(2, Saved.level);
        Run("click Next");
        Assert.Equal("", Text("Score"));
        Assert.False(Shown("WinCanvas"));
    }

    [Fact]
    public void LogsSpawnWhileTheSpawnerSpawnsTurnWhenHitAndGoAfterFiveSeconds()
    {
        Run("click Play");
        // Waits frame by frame until the spawner creates its first log.
        while (Object.FindObjectOfType<Log>() == null)
        {
            Run("frames 1");
        }
        Log log = Object.FindObjectOfType<Log>();
        Run("frames 1", "hit");
        Assert.Equal("HitLog", log.GetComponent<Renderer>().sharedMaterial.name);
        // 295 frames after the hit the log is still there and more have spawned; by 305 it is
        // gone, about five seconds at 60 frames a second.
        Run("frames 294");
        Assert.True(log.gameObject.activeInHierarchy);
        Assert.True(Object.FindObjectsOfType<Log>().Length > 1);
        Run("frames 10");
        Assert.False(log.gameObject.activeInHierarchy);
        // After the level completes, no log is left.
        Land(16);
        Run("frames 150");
        Assert.Empty(Object.FindObjectsOfType<Log>());
    }

    [Fact]
    public void FallingShowsTheDeathScreenAndPastTheAdFrequencyAnInterstitial()
    {
        // The death screen comes 110 to 130 frames after the fall, and each death adds one to the
        // saved ad count.
        Run("click Play", "fall", "frames 110");
        Assert.False(Shown("DeathScreen"));
        Run("frames 20");
        Assert.True(Shown("DeathScreen"));
        Assert.False(Shown("Pause"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Saved.ads);
        Assert.Equal(0, Printed("Showing InterstitialAd"));
        // At a count of 4 the next death shows an interstitial and resets the count to 0.
        State.ads = 4;
        Run("click Continue", "fall", "frames 130");
        Assert.Equal(1, Printed("Showing InterstitialAd"));
        Assert.Equal(0, State.ads);
        State.ads = 4;
        // With ads removed, a count of 4 shows no interstitial.
        State.hasAds = false;
        Run("click Continue", "fall", "frames 130");
        Assert.Equal(1, Printed("Showing InterstitialAd"));
    }

    [Fact]
    public void ContinueShowsTheRewardAdWhoseRewardRestartsTheBall()
    {
        // The 120 frames give the spawner time to create logs.
        Run("click Play", "frames 120", "fall", "frames 130");
        Log[] logs = Object.FindObjectsOfType<Log>();
        Assert.NotEmpty(logs);
        Run("click Continue");
        Assert.Equal(1, Printed("Showing RewardBasedVideoAd"));
        // The reward puts the ball back at this point, restarts time and hides every log that was
        // present.
        Assert.Equal(new Vector3(0, 7, 3.65f), GameObject.Find("Player").transform.position);
        Assert.False(Shown("DeathScreen"));
        Assert.True(Shown("Pause"));
        Assert.Equal(1, Time.timeScale);
        Assert.All(logs, l => Assert.False(l.gameObject.activeInHierarchy));
    }

    [Fact]
    public void PauseStopsTimeRetryReloadsAndTheButtonsLoadTheirScenes()
    {
        Run("click Shop");
        Assert.Equal(1, Scene);
        Run("click Menu");
        Assert.Equal(0, Scene);
        Run("click Play", "land");
        Assert.Equal(2, Scene);
        Run("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseMenu"));
        Run("click Pause", "click Retry");
        Assert.Equal("", Text("Score"));
        // A retry also raises the ad count, here to 1.
        Assert.Equal(1, State.ads);
        Run("click Pause", "click Menu");
        Assert.Equal(0, Scene);
    }

    [Fact]
    public void AColourIsBoughtWithEnoughCoinsAndSetOnBothMaterials()
    {
        Buy("Color", "ColorBuySet", 100, 300);
        // Colour 1 is saved and set on both materials; colour 3 stays unowned because its price is
        // out of reach.
        Assert.Equal(1, Saved.playerColor);
        Assert.Equal(Color.green * 10, Program.floorMat.GetColor(Colour));
        Assert.Equal(Color.green * 10, Program.playerMat.GetColor(Colour));
        Assert.False(SaveManager.Instance.IsColorOwned(3));
    }

    [Fact]
    public void ATextureIsBoughtWithEnoughCoinsAndSetOnThePlayer()
    {
        Buy("Box", "TextureBuySet", 50, 150);
        Assert.Equal(1, Saved.playerTexture);
        Assert.Equal("Texture1", Program.playerMat.GetTexture("Texture2D_B342AE1F").name);
        Assert.False(SaveManager.Instance.IsTextureOwned(3));
    }

    // Buys tile 1 with 50 coins to spare, fails to buy the dearer tile 3, then selects tile 1 again.
    private static void Buy(string tile, string buySet, int price, int dearer)
    {
        // After paying, 50 coins remain, less than the dearer price, so the second buy fails; for
        // colours 150 coins buy one at 100 and leave 50 against 300.
        State.coins = price + 50;
        // Switched on so that the check below shows that a purchase turns it off.
        State.colorSwitch = true;
        SaveManager.Instance.Save();
        Run("click Shop", "click " + tile + "1");
        Assert.Equal("Buy: " + price, Text(buySet));
        Run("click " + buySet, "click " + tile + "3", "click " + buySet);
        Assert.Equal("Buy: " + dearer, Text(buySet));
        Assert.Equal("50", Text("Coins"));
        Assert.Equal(50, Saved.coins);
        Assert.False(Saved.colorSwitch);
        Run("click " + tile + "1");
        // An owned tile offers "select" instead of a price.
        Assert.Equal("select", Text(buySet));
    }

    [Fact]
    public void TheColourSwitchViewSellsTheSwitchAndEquipsItOnceUnlocked()
    {
        Run("click Shop", "click OtherColors");
        Assert.False(Shown("ColorPanel") || Shown("ColorBuySet"));
        Assert.True(Shown("SwitchColor") && Shown("SwitchColorBuy") && Shown("ColorSwitchText"));
        Run("click SwitchColor", "click SwitchColorBuy");
        // Before the unlock the button shows the price and does not equip the switch.
        Assert.Equal("Buy: $0.99", Text("SwitchColorBuy"));
        Assert.False(State.colorSwitch);
        // Once unlocked, the button changes to Select and equips the switch.
        State.colorSwitchUnlocked = true;
        Run("click SwitchColor");
        Assert.Equal("Select", Text("SwitchColorBuy"));
        Run("click SwitchColorBuy");
        Assert.True(Saved.colorSwitch);
        Run("click OtherColors");
        Assert.True(Shown("ColorPanel") && Shown("ColorBuySet"));
        Assert.False(Shown("SwitchColor") || Shown("SwitchColorBuy") || Shown("ColorSwitchText"));
    }

    [Fact]
    public void APurchaseFailsAtTheStoreAndOncePaidRemovesAdsOrUnlocksTheSwitch()
    {
        Run("click NoAds");
        // While the store does not pay, the purchase fails with a printed message and ads stay on.
        Assert.Equal(1, Printed("OI"));
        Assert.True(Saved.hasAds);
        IAPButton.paying = true;
        Run("click NoAds");
        Assert.False(Saved.hasAds);
        // With payment on, the switch purchase both unlocks and equips it.
        Run("click Shop", "click OtherColors", "click SwitchColorBuy");
        Assert.True(Saved.colorSwitchUnlocked && Saved.colorSwitch);
    }

    [Fact]
    public void GraphicsAndMusicFlipTheirSettings()
    {
        Run("click Graphics", "click Music");
        // Graphics flips opti and the PostProcessing object one way and the postProcessing field
        // the other; Music flips musicPlaying.
        Assert.False(Saved.opti || Saved.musicPlaying || Shown("PostProcessing"));
        Assert.True(Saved.postProcessing);
        Run("click Graphics", "click Music");
        Assert.True(Saved.opti && Saved.musicPlaying && Shown("PostProcessing"));
        Assert.False(Saved.postProcessing);
    }

    [Fact]
    public void TheHighScoreKeepsTheBest()
    {
        Run("click Play");
        Land(5);
        SaveManager.Instance.SetHighScore();
        // Five landings score 4, as the first landing scores nothing; a lower score later leaves
        // 10 in place.
        Assert.Equal(4, State.highScore);
        State.highScore = 10;
        SaveManager.Instance.SetHighScore();
        Assert.Equal(10, State.highScore);
    }

    [Fact]
    public void TheBannerAndEachLoadedInterstitialAreShown()
    {
        Run("click Play");
        Ads ads = Object.FindObjectOfType<Ads>();
        ads.Display_Banner();
        Assert.Equal(1, Printed("Showing BannerView"));
        // Each call prints once, so two calls give two messages.
        ads.Display_Interstitial();
        ads.Display_Interstitial();
        Assert.Equal(2, Printed("Showing InterstitialAd"));
    }
}
