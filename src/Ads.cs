/*
 * Drives Google Mobile Ads: it initializes the SDK, keeps one persistent instance across scenes,
 * and preloads an interstitial and a rewarded video so the public Display methods can show them at
 * once. Each Display method requests a new ad right after showing, so the next call finds one
 * ready. When a rewarded video pays out, the handler restarts the run through the scene's Death
 * component.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class Ads : MonoBehaviour
{
    private const string APP_ID = "ca-app-pub-0000000000000000~0000000000";

    private BannerView bannerAd;
    private InterstitialAd interstitialAd;
    private RewardBasedVideoAd rewardAd;

    void Start()
    {
        // The SDK is initialized before any request. The reward ad must be requested before the
        // handlers are subscribed, because RequestReward is what assigns rewardAd.
        MobileAds.Initialize(APP_ID);
        SetUpSingleton();
        RequestReward();
        RequestInterstitial();
        rewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardAd.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    void OnDestroy()
    {
        // Handlers are detached from the shared rewarded-video instance so they stop firing into
        // this destroyed component.
        rewardAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        rewardAd.OnAdClosed -= HandleRewardBasedVideoClosed;
    }

    private void RequestBanner()
    {
        string id = "ca-app-pub-3940256099942544/6300978111";
        bannerAd = new BannerView(id, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerAd.LoadAd(request);
    }

    private void RequestInterstitial()
    {
        string id = "ca-app-pub-0000000000000000/0000000000";
        interstitialAd = new InterstitialAd(id);
        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);
    }

    private void RequestReward()
    {
        string id = "ca-app-pub-0000000000000000/1111111111";
        // RewardBasedVideoAd.Instance is one shared object, so repeated calls load into the same
        // ad instead of creating a new one.
        rewardAd = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        rewardAd.LoadAd(request, id);
    }

    public void Display_Banner()
    {
        // A new banner is created and loaded each time before it is shown.
        RequestBanner();
        bannerAd.Show();
    }

    public void Display_Interstitial()
    {
        // Nothing is shown while the interstitial is still loading, and the caller gets no
        // feedback.
        if(interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            RequestInterstitial();
        }
    }

    public void Display_RewardAd()
    {
        // When no video is ready, a new load is requested so a later call can succeed.
        if(rewardAd.IsLoaded())
        {
            rewardAd.Show();
            RequestReward();
        }
        else
        {
            Debug.Log("PANCREAS");
            RequestReward();
        }
    }

    /// <summary>
    /// Shows the interstitial as soon as it loads; a failed load requests another one.
    /// </summary>
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Display_Interstitial();
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestInterstitial();
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }

    /// <summary>
    /// Showing directly from the loaded event plays the video as soon as it is available.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received");
        Display_RewardAd();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        RequestReward();
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // Looks up the scene's Death component at reward time and calls Restart, which puts the
        // player back in play.
        FindObjectOfType<Death>().Restart();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    private void SetUpSingleton()
    {
        // Another Ads object already exists, so this copy removes itself and the first one
        // survives scene loads.
        if(FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
