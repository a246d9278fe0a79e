/*
 * Loads scenes by build index and toggles a pause menu that freezes time, resetting both when the
 * scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private GameObject pauseMenu;
    private bool isPaused;
    private SaveState state;

    // Start is called before the first frame update
    void Start()
    {
        pauseMenu.SetActive(false);
        isPaused = false;
        // Time.timeScale is global and survives scene loads, so this undoes the freeze left by the
        // death or win screens.
        Time.timeScale = 1;
    }
    #region Load Scenes
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void LoadShop()
    {
        SceneManager.LoadScene(1);
    }

    public void Pause()
    {
        if(isPaused == false)
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
            isPaused = true;
        }
        else
        {
            Time.timeScale = 1;
            pauseMenu.SetActive(false);
            isPaused = false;
        }
    }

    public void LoadLevel()
    {
        SceneManager.LoadScene(2);
    }

    public void ReloadScene()
    {
        // The new scene finishes loading later, so the lines after this still run and count the
        // reload toward the ad counter.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        SaveManager.Instance.state.ads +=1;
        SaveManager.Instance.Save();
    }
    #endregion

}
