/*
 * Runs the win side of a level. Start picks the score needed from the saved level and resets the
 * coins earned this level. winChk is called as the score rises, and once the target is met it
 * stops spawning and plays WinAnimation, which slows time, clears logs, may show an interstitial,
 * shows the win screen, freezes time and advances the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    [SerializeField]
    private int scoreToWin;
    [SerializeField]
    private GameObject winCanvas, pauseCanvas, WinParticles;
    [SerializeField]
    private Text scoreToWinText, levelCompleteText, totalGoldText, totalGoldTextInGame, addedCoinsText;
    private Score score;
    private Floor floor;
    /// <summary>
    /// Used only from level 50 on, indexed by randomScore, which is 0 to 2.
    /// </summary>
    private int[] scoreToWinList = new int[] { 30, 35, 40 };
    private SpawnerRandom spawner;

    private bool winBool;
    private int randomScore;
    // Start is called before the first frame update
    void Start()
    {
        winBool = true;
        score = FindObjectOfType<Score>();
        floor = FindObjectOfType<Floor>();
        spawner = FindObjectOfType<SpawnerRandom>();
        randomScore = Random.Range(0, 3);
        winCanvas.SetActive(false);
        totalGoldTextInGame.text = SaveManager.Instance.GetCoins().ToString();
        // The win screen shows these coins as earned this level, so the count starts from 0 on
        // each scene load.
        SaveManager.Instance.state.addedCoins = 0;
        // Targets rise in tiers of ten levels: level 23 fails the first two checks and gets 25.
        // The serialized scoreToWin is always overwritten here.
        if (SaveManager.Instance.state.level < 10)
        {
            scoreToWin = 15;
        }
        else if(SaveManager.Instance.state.level < 20)
        {
            scoreToWin = 20;
        }
        else if (SaveManager.Instance.state.level < 30)
        {
            scoreToWin = 25;
        }
        else if (SaveManager.Instance.state.level < 40)
        {
            scoreToWin = 30;
        }
        else if (SaveManager.Instance.state.level < 50)
        {
            scoreToWin = 35;
        }
        else
        {
            scoreToWin = scoreToWinList[randomScore];
        }
        scoreToWinText.text = scoreToWin.ToString();
    }


    public void winChk()
    {
        if(score.GetScore() >= scoreToWin)
        {
            // Every call at or above the target passes again, so WinAnimation can start more than
            // once; winBool keeps the level from advancing twice.
            spawner.isSpawning = false;
            SaveManager.Instance.state.ads++;
            SaveManager.Instance.Save();
            StartCoroutine(WinAnimation());   
        }
    }
    private void AdCheck(int adFrequency)
    {
        if (SaveManager.Instance.state.ads > adFrequency)
        {
            if(SaveManager.Instance.state.hasAds == true)
            {
                FindObjectOfType<AdsGetter>().DisplayInterstitial();
                SaveManager.Instance.state.ads = 0;
            }
            
        }
    }
    
    public IEnumerator WinAnimation()
    {
        // WaitForSeconds below runs on this slowed scale, so its 1.2 seconds last about 2.7 real
        // seconds.
        Time.timeScale = .45f;
        GameObject winEffect = Instantiate(WinParticles, transform.position, transform.rotation);
        winEffect.transform.Rotate(-90, 0, 0);
        winEffect.transform.position = new Vector3(-0.25f, -1, 4);
        Log[] logs = FindObjectsOfType<Log>();
        foreach (Log g in logs)
        {
            Destroy(g.gameObject);
        }
        yield return new WaitForSeconds(1.2f);
        AdCheck(Random.Range(3, 5));
        levelCompleteText.text = "Level " + SaveManager.Instance.GetLevel() + " Complete";
        winCanvas.SetActive(true);
        pauseCanvas.SetActive(false);
        Time.timeScale = 0;
        if (winBool)
        {
            SaveManager.Instance.NextLevel();
        }
        // Splits the total for display: with 50 coins, 4 of them earned this level, it shows "46
        // +" and "4".
        totalGoldText.text = (SaveManager.Instance.GetCoins() - SaveManager.Instance.state.addedCoins) + " +";
        addedCoinsText.text = SaveManager.Instance.state.addedCoins.ToString();
        winBool = false;
    }
    public void SetGoldInGameText()
    {
        totalGoldTextInGame.text = SaveManager.Instance.GetCoins().ToString();
    }
}
