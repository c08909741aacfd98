using UnityEngine;
using MobileAds;

/// <summary>
/// Glue between the game and the ad service: the banner, the interstitial shown after half of the
/// runs, and the rewarded video that gives triple money. One instance is kept across scenes.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    // HeroManager adds one at each run's start and pays triple while it reads 1, so it starts above
    // zero and a watched video sets it back to 0.
    public int tripleMoney = 1;
    public bool noVideoAdLoaded = true;
    public float lastVideoTime;
    public RewardedVideoAd rewardVideo;

    private BannerAd banner;
    private InterstitialAd interstitial;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void requestDelayedBanner()
    {
        Invoke("requestBanner", 1f);
    }

    void requestBanner()
    {
        destroyBanner();
        banner = new BannerAd();
        banner.LoadAd();
        banner.Show();
    }

    public void destroyBanner()
    {
        // A delayed request still waiting would bring the banner back on the next screen.
        CancelInvoke("requestBanner");
        if (banner != null)
        {
            banner.Destroy();
            banner = null;
        }
    }

    public void requestInterstitialFiftyFifty()
    {
        destroyInterstitial();
        interstitial = new InterstitialAd();
        interstitial.LoadAd();
    }

    public void showRequestedInterstitialFiftyFifty()
    {
        if (interstitial != null && interstitial.IsLoaded() && Random.value < 0.5f)
        {
            interstitial.Show();
        }
    }

    public void destroyInterstitial()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
            interstitial = null;
        }
    }

    public void RequestRewardBasedVideo()
    {
        rewardVideo = new RewardedVideoAd();
        rewardVideo.OnAdRewarded += videoRewarded;
        rewardVideo.OnAdClosed += videoClosed;
        rewardVideo.LoadAd();
    }

    public void ShowRewardBasedVideo()
    {
        rewardVideo.Show();
    }

    void videoRewarded()
    {
        tripleMoney = 0;
    }

    void videoClosed()
    {
        noVideoAdLoaded = true;
        // lastVideoTime was set when popup 11 opened, so nextDay now goes straight to the next day.
        GameObject.Find("UIManager").GetComponent<UIManagerUpgrade>().nextDay();
    }
}
