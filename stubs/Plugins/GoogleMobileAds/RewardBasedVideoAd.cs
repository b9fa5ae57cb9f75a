// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): there are no ads here, every load fails (on the next frame).
using System;
using PluginStandIns;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        RewardBasedVideoAd() { }

        public bool IsLoaded() => false;

        public void LoadAd(AdRequest request, string adUnitId) =>
            NextFrame.Post(() => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ads here" }));

        /// <summary>Nothing is ever loaded, so nothing is shown.</summary>
        public void Show() { }
    }
}
