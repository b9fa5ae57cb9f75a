/*
 * Shows the loaded rewarded video and lets a coroutine wait on it. MoveNext stays true until the
 * ad closes, and Current is null, so each step waits one frame. The reward callback fills Success,
 * RewardType and RewardAmount. The close callback unsubscribes both handlers and clears the static
 * IsPlaying flag, which AdMobAdapter.LoadAd also checks before requesting.
 */
using System;
using Engine.Ad.Core;
using GoogleMobileAds.Api;

namespace Engine.Ad.AdMob
{
    public class AdMobPlayerEnumerator : IAdPlayerEnumerator
    {
        public AdMobPlayerEnumerator()
        {
            IsPlaying = true;

            RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
            instance.OnAdRewarded += OnAdRewarded;
            instance.OnAdClosed += OnAdClosed;
            instance.Show();
        }

        public static bool IsPlaying { get; private set; }

        public bool Success { get; private set; }

        public double RewardAmount { get; private set; }

        public string RewardType { get; private set; }

        public object Current
        {
            get { return null; }
        }

        void OnAdRewarded(object sender, Reward e)
        {
            Success = true;
            RewardType = e.Type;
            RewardAmount = e.Amount;
        }

        void OnAdClosed(object sender, EventArgs e)
        {
            RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
            instance.OnAdRewarded -= OnAdRewarded;
            instance.OnAdClosed -= OnAdClosed;

            IsPlaying = false;
        }

        public bool MoveNext()
        {
            return IsPlaying;
        }

        public void Reset()
        {
        }
    }
}
