/*
 * Shows the ad button when the saved state still has ads enabled and hides it otherwise, checked
 * once when the object starts.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdButton : MonoBehaviour
{
    public GameObject adButton;
    
    void Start()
    {
        if(SaveManager.Instance.state.hasAds != false)
        {
            adButton.SetActive(true);
        }
        if(SaveManager.Instance.state.hasAds == false)
        {
            adButton.SetActive(false);
        }
    }
}
