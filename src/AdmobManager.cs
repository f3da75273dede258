using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Ads: a banner, an interstitial and a reward video whose reward goes to the open Shop. No banner
/// or interstitial once "no ads" is bought.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    // Instance AdmobManager
    public static AdmobManager instance = null;

    public int countCoinsForRewardedVideo = 50;

    // Ad unit ids, as the ads service's console names them.
    private const string bannerId = "banner";
    private const string interstitialId = "interstitial";
    private const string rewardedVideoId = "rewarded-video";

    private BannerView bannerView;
    private InterstitialAd interstitial;

    // <summary>
    // Awake this instance.
    // </summary>
    private void Awake() 
    {
        // Singleton 
        if (instance != null && instance != this) 
        {
            Destroy(this.gameObject);
        } 
        else 
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            Init();
        }
    }

    private void Init()
    {
        bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());

        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());

        RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
        RewardBasedVideoAd.Instance.OnAdClosed += HandleRewardBasedVideoClosed;
        RequestRewardedVideo();
    }

    public void ShowBanner()
    {
        if (!IAPManager.instance.isPurchaseNoAds)
        {
            bannerView.Show();
        }
    }

    public void HideBanner()
    {
        bannerView.Hide();
    }

    // <summary>
    // Shows the interstitial when one is loaded, else asks for the next one.
    // </summary>
    public void ShowInterstitial()
    {
        if (IAPManager.instance.isPurchaseNoAds)
            return;

        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }
    }

    private void RequestRewardedVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
    }

    public bool IsLoadVideoRewarded()
    {
        return RewardBasedVideoAd.Instance.IsLoaded();
    }

    public void ShowVideoRewarded()
    {
        if (IsLoadVideoRewarded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The video is shared: a manager that is gone stays subscribed, so only a live one pays.
        Shop shop = FindObjectOfType<Shop>();
        if (this && shop)
        {
            shop.CompleteRewardedVideo();
        }
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardedVideo();
    }
}
