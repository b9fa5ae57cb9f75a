/*
 * Shows the rewardedVideo placement on construction and lets a coroutine wait until Unity Ads
 * reports a result. MoveNext returns the static IsPlaying flag, which OnAdResult clears, and
 * UnityAdsAdapter.LoadAd also reads that flag to pause polling.
 */
using Engine.Ad.Core;
using UnityEngine.Advertisements;

namespace Engine.Ad.UnityAds
{
    public class UnityAdsPlayerEnumerator : IAdPlayerEnumerator
    {
        UnityAdsAdapter _adapter;

        public UnityAdsPlayerEnumerator(UnityAdsAdapter adapter)
        {
            IsPlaying = true;

            _adapter = adapter;
            ShowOptions show = new ShowOptions { resultCallback = OnAdResult };

            Advertisement.Show(UnityAdsAdapter.REWARDED_PLACEMENT_ID, show);
        }

        public static bool IsPlaying { get; private set; }

        public bool Success { get; private set; }

        public double RewardAmount { get; private set; }

        public string RewardType { get; private set; }

        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Only ShowResult.Finished counts as rewarded, with an empty type and an amount of 1.
        /// Skipped or failed results leave Success false. Clearing the adapter's flag raises its
        /// changed event if the flag was set. Clearing IsPlaying afterwards lets the next LoadAd
        /// poll query readiness again.
        /// </summary>
        void OnAdResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                Success = true;
                RewardType = string.Empty;
                RewardAmount = 1;
            }

            //UnityAds 不會自動刷新廣告, 需自己執行LoadAd
            _adapter.HasRewardVideoAd = false;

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
