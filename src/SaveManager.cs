/*
 * Holds the persistent save. One SaveManager survives scene loads through Instance, and Helper
 * serializes its SaveState into a single PlayerPrefs string under "save". Other scripts read and
 * change that state directly or through these methods. Shop items are stored as bits in integer
 * masks, coins and levels change through methods that save at once, and the toggles flip a flag
 * and save.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance { get; set; }
    public SaveState state;
    private Score score;
    public int addScore;

    #region MonoBehaviour
    void Awake() 
    {
        SetUpSingleton();
        Load();
        // This is assigned on Instance rather than this, so when a duplicate appears in a new
        // scene, the surviving manager picks up that scene's Score.
        Instance.score = FindObjectOfType<Score>();
    }
    #endregion
    #region Save and Load

    public void Save()
    {
        PlayerPrefs.SetString("save", Helper.Serialize<SaveState>(state));
    }

    public void Load()
    {
        if (PlayerPrefs.HasKey("save"))
        {
            state = Helper.Deserialize<SaveState>(PlayerPrefs.GetString("save"));
        }
        else
        {
            // When no key is saved, the SaveState defaults are written at once so that later loads
            // find a save.
            state = new SaveState();
            Save();
            Debug.Log("No Save State Found");
        }
    }
    #endregion
    #region Setup
    private void SetUpSingleton()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    #endregion

    #region Colors&Textures
    public bool IsColorOwned(int index)
    {
        // Each index is one bit, so index 3 tests mask 8. C# keeps only the low five bits of an
        // int shift count, so index 32 tests the same bit as index 0.
        return (state.colorOwned & (1 << index)) != 0;
    }

    public bool IsTextureOwned(int index)
    {
        return (state.textureOwned & (1 << index)) != 0;
    }

    public bool BuyColor(int index, int cost)
    {
        // Coins are deducted only when they cover the cost. With 100 coins and a cost of 40, 60
        // remain and the item is unlocked and saved; otherwise nothing changes and false is
        // returned.
        if (state.coins >= cost)
        {
            state.coins -= cost;
            UnlockColor(index);
            Debug.Log(state.coins);
            Save();
            return true;
        }
        return false;
    }

    public bool BuyTexture(int index, int cost)
    {
        if (state.coins >= cost)
        {
            state.coins -= cost;
            UnlockTexture(index);
            Debug.Log(state.coins);
            Save();
            return true;
        }
        return false;
    }
    public void UnlockColor(int index)
    {
        state.colorOwned |= 1 << index;
    }
    public void UnlockTexture(int index)
    {
        state.textureOwned |= 1 << index;
    }
    #endregion
    #region Level
    public void NextLevel()
    {
        state.level += 1;
        Save();
    }
    public int GetLevel()
    {
        return state.level;
    }
    public int GetNextLevel()
    {
        return state.level + 1;
    }
    #endregion
    #region Player Color and Texture
    public void SetPlayerColor(int indexColor)
    {
        state.playerColor = indexColor;
        Debug.Log(GetPlayerColor());
        Save();
    }
    public void SetPlayerTexture(int indexTexture)
    {
        state.playerTexture = indexTexture;
        Save();
    }
    public int GetPlayerColor()
    {
        return state.playerColor;
    }
    public int GetPlayerTexture()
    {
        return state.playerTexture;
    }

    public bool GetColorSwitch()
    {
        return state.colorSwitch;
    }
    #endregion

    public void ResetSaveFile()
    {
        // The fresh state is not written here; it reaches PlayerPrefs on the next Save.
        PlayerPrefs.DeleteKey("save");
        state = new SaveState();
    }
    #region High Score and Gold
    public void SetHighScore() 
    {
        // Only the in-memory state is updated; it is saved by whatever calls Save next.
        if (score.GetScore() > state.highScore)
        {
            state.highScore = score.GetScore();
        }
    }
    public int GetHighScore()
    {
        return state.highScore;
    }

    public int GetCoins()
    {
        return state.coins;
    }

    public void AddCoins()
    {
        // Integer Random.Range returns 1, 2 or 3, so a coin is awarded on about one landing in
        // three. The save is written either way.
        if(Random.Range(1, 4) == 1)
        {
            state.coins += 1;
            Instance.state.addedCoins += 1;
            Debug.Log(state.coins);
        }
        else
        {
            Debug.Log(state.coins);
        }
        Save();
    }
    #endregion
    public void ColorSwitchTrue()
    {
        state.colorSwitch = true;
        Save();
    }

    public void ColorSwitchFalse()
    {
        state.colorSwitch = false;
        Save();
    }

    public bool GetMusicPlayer()
    {
        return state.musicPlaying;
    }

    public bool GetPostProcessing()
    {
        return state.postProcessing;
    }
    public void MusicStatus()
    {
        if(state.musicPlaying == true)
        {
            state.musicPlaying = false;
            Save();
        }
        else
        {
            state.musicPlaying = true;
            Save();
        }
    }

    public void PostProcessingStatus()
    {
        if (state.postProcessing == true)
        {
            state.postProcessing = false;
            Save();
        }
        else
        {
            state.postProcessing = true;
            Save();
        }
    }
}

[System.Serializable]
public class SaveState
{
    private Shop shop;
    public int coins, addedCoins, playerColor, playerTexture, colorOwned, highScore;
    public int level = 1;
    public bool opti = true;
    /// <summary>
    /// Only musicPlaying and hasAds start true; colorSwitch, postProcessing and colorSwitchUnlocked
    /// start false.
    /// </summary>
    public bool colorSwitch, postProcessing, musicPlaying = true, hasAds = true, colorSwitchUnlocked;
    /// <summary>
    /// Counts deaths, wins and reloads since the last interstitial, and is shared by Death,
    /// LevelLoader and SceneLoader.
    /// </summary>
    public int ads;
    public int textureOwned;
}
