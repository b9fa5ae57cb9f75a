/*
 * No-op IAdAdapter: it never reports an ad as available, ignores Initialize and LoadAd, and never
 * raises its events. PlayRewardVideoAd returns the shared enumerator, which ends at once with no
 * reward.
 */
using System;

namespace Engine.Ad.Core
{
    /// <summary>
    /// 空用的IAdMobAdapter
    /// </summary>
    public class EmptyAdapter : IAdAdapter
    {
        public event Action OnRewardVideoAdLoadedChanged;
        public event Action<string> OnDebugMessageReceived;

        /// <inheritdoc />
        public bool HasRewardVideoAd
        {
            get { return false; }
        }

        /// <inheritdoc />
        public void Initialize(string id)
        {
        }

        /// <inheritdoc />
        public IAdPlayerEnumerator PlayRewardVideoAd()
        {
            return NoAdMobPlayerEnumerator.Instance;
        }

        /// <inheritdoc />
        public void LoadAd()
        {
        }
    }
}
