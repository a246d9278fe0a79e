/*
 * Toggles the saved opti flag and the post-processing flag together, saving each time.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Optimize : MonoBehaviour
{
    public GameObject post;
    private bool opti;
    public void Opt()
    {
        // Both branches do the same work except for the new opti value, so each call simply
        // inverts it.
        if (SaveManager.Instance.state.opti == true)
        {
            Debug.Log(SaveManager.Instance.state.opti);
            // The post object takes the post-processing value from before PostProcessingStatus
            // flips it just below.
            post.SetActive(SaveManager.Instance.GetPostProcessing());
            SaveManager.Instance.state.opti = false;
            SaveManager.Instance.PostProcessingStatus();
            SaveManager.Instance.Save();
        }
        else if (SaveManager.Instance.state.opti == false)
        {
            Debug.Log(SaveManager.Instance.state.opti);
            post.SetActive(SaveManager.Instance.GetPostProcessing());
            SaveManager.Instance.state.opti = true;
            SaveManager.Instance.PostProcessingStatus();
            SaveManager.Instance.Save();
        }
        
    }
}
