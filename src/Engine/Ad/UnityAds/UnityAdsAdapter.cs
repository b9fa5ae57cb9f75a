/*
 * Adapts Unity Ads to IAdAdapter by polling rather than by load callbacks. Each LoadAd call, made
 * once a second by AdDelayLoadExecutor, sets HasRewardVideoAd to whether the SDK is initialized
 * and the rewardedVideo placement is ready. The setter raises OnRewardVideoAdLoadedChanged only
 * when the value actually changes. It is internal so UnityAdsPlayerEnumerator can clear it after a
 * showing.
 */
using System;
using Engine.Ad.Core;
using UnityEngine.Advertisements;

namespace Engine.Ad.UnityAds
{
    public class UnityAdsAdapter : IAdAdapter
    {
        public const string REWARDED_PLACEMENT_ID = "rewardedVideo";

        bool _hasRewardVideoAd;
        public event Action<string> OnDebugMessageReceived;
        public event Action OnRewardVideoAdLoadedChanged;

        bool _lastLoadedStatus;

        public UnityAdsAdapter()
        {
        }

        public bool HasRewardVideoAd
        {
            get { return _hasRewardVideoAd; }
            internal set
            {
                if (_hasRewardVideoAd != value)
                {
                    _hasRewardVideoAd = value;
                    if (OnRewardVideoAdLoadedChanged != null)
                    {
                        OnRewardVideoAdLoadedChanged();
                    }
                }
            }
        }

        public void Initialize(string id)
        {
            Advertisement.Initialize(id);
            _lastLoadedStatus = HasRewardVideoAd;
        }

        public void LoadAd()
        {
            // Polling is skipped while an ad is on screen. The enumerator clears the flag itself
            // when the show result arrives.
            if (UnityAdsPlayerEnumerator.IsPlaying)
                return;

            HasRewardVideoAd = Advertisement.isInitialized && Advertisement.IsReady(REWARDED_PLACEMENT_ID);
        }

        public IAdPlayerEnumerator PlayRewardVideoAd()
        {
            // Returns the shared empty enumerator when the last poll found no placement ready.
            if (!HasRewardVideoAd)
            {
                return NoAdMobPlayerEnumerator.Instance;
            }

            return new UnityAdsPlayerEnumerator(this);
        }

    }
}
