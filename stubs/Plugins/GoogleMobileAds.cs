// Stand-in for the mobile ads SDK (Google Mobile Ads): ads load at once, showing one only logs it,
// and a reward video pays its reward as soon as it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Debug.Log("Banner shown");
        }

        public void Hide()
        {
            Debug.Log("Banner hidden");
        }
    }

    public class InterstitialAd
    {
        bool isLoaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void Show()
        {
            isLoaded = false;
            Debug.Log("Interstitial shown");
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        bool isLoaded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void Show()
        {
            isLoaded = false;
            Debug.Log("Rewarded video shown");
            // This stub pays a fixed reward of 1 "coins" at once inside Show and then closes the
            // ad, whereas the real SDK raises these events later, after the video plays, with the
            // ad unit's own reward.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
