using UnityEngine;

/// <summary>
/// Scene-local proxy that lets UI buttons reach the persistent Ads object.
/// </summary>
public class AdsGetter : MonoBehaviour
{
    private Ads ads;
    // Start is called before the first frame update
    void Start()
    {
        ads = FindObjectOfType<Ads>();
    }

    public void DisplayRewardVideo()
    {
        ads.Display_RewardAd();
    }

    public void DisplayInterstitial()
    {
        ads.Display_Interstitial();
    }
}
