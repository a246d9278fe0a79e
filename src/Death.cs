/*
 * Ends a run when the player leaves this trigger. After a two-second delay the game freezes, the
 * death screen replaces the pause menu and the shared ad counter advances. Restart undoes this and
 * clears every Log.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;

public class Death : MonoBehaviour
{
    [SerializeField]
    private GameObject deathScreen, player, pauseMenu;

    private int adFrequency;
    void Start()
    {
        deathScreen.SetActive(false);
        // Integer Random.Range excludes the upper bound, so this is 3 or 4.
        adFrequency = Random.Range(3, 5);
    }

    void OnTriggerExit(Collider other)
    {
        StartCoroutine(death());
    }

    private IEnumerator death()
    {
        // WaitForSeconds runs on scaled time, so this delay has to finish before timeScale is set
        // to 0.
        yield return new WaitForSeconds(2f);
        Time.timeScale = 0;
        deathScreen.SetActive(true);
        pauseMenu.SetActive(false);
        SaveManager.Instance.state.ads++;
        SaveManager.Instance.Save();
        // With adFrequency 3, the counter must reach 4 before an interstitial shows and the
        // counter returns to 0.
        if(SaveManager.Instance.state.ads > adFrequency)
        {
            if(SaveManager.Instance.state.hasAds != false)
            {
                FindObjectOfType<AdsGetter>().DisplayInterstitial();
                SaveManager.Instance.state.ads = 0;
            }
            
        }
    }

    public void Restart()
    {
        player.GetComponent<Transform>().position = new Vector3(0, 7, 3.65f);
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
        deathScreen.SetActive(false);
        pauseMenu.SetActive(true);
        Time.timeScale = 1;
        Log[] logs = FindObjectsOfType<Log>();
        foreach(Log g in logs)
        {
            Destroy(g.gameObject);
        }
    }
}
