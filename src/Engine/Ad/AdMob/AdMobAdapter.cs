/*
 * Adapts the Google Mobile Ads rewarded-video singleton to IAdAdapter. Initialize stores the unit
 * id and subscribes to the singleton's events. LoadAd is called repeatedly by AdDelayLoadExecutor
 * and requests an ad only when none is loaded, loading or playing. The loaded and failed callbacks
 * clear _loading, so after a failure the next LoadAd call retries. The loaded and closed callbacks
 * compare IsLoaded against _lastLoadedStatus and raise OnRewardVideoAdLoadedChanged only when the
 * two differ.
 */
using System;
using Engine.Ad.Core;
using GoogleMobileAds.Api;

namespace Engine.Ad.AdMob
{
    public class AdMobAdapter : IAdAdapter
    {
        public event Action OnRewardVideoAdLoadedChanged;
        public event Action<string> OnDebugMessageReceived;

        /// <summary>
        /// Last availability reported to listeners. It is seeded in Initialize so the first event
        /// fires only on a real change.
        /// </summary>
        bool _lastLoadedStatus;
        string _unitId;
        /// <summary>
        /// True from LoadAd until the loaded or failed callback arrives, which blocks overlapping
        /// requests.
        /// </summary>
        bool _loading;

        public AdMobAdapter()
        {
        }

        /// <inheritdoc />
        public bool HasRewardVideoAd
        {
            // Read live from the singleton on every access rather than cached.
            get { return RewardBasedVideoAd.Instance.IsLoaded(); }
        }

        /// <inheritdoc />
        public void Initialize(string id)
        {
            _lastLoadedStatus = HasRewardVideoAd;
            _unitId = id;

            RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
            instance.OnAdStarted += OnAdStarted;
            instance.OnAdOpening += OnAdOpening;
            instance.OnAdLoaded += OnAdLoaded;
            instance.OnAdFailedToLoad += OnAdFailedToLoad;
            instance.OnAdClosed += OnAdClosed;
            instance.OnAdRewarded += OnAdRewarded;
        }

        void OnAdStarted(object sender, EventArgs e)
        {
            Log("OnAdStarted");
        }

        void OnAdRewarded(object sender, Reward e)
        {
            Log(string.Format("OnAdRewarded: ({0},{1})", e.Type, e.Amount));
        }

        void OnAdOpening(object sender, EventArgs e)
        {
            Log("OnAdOpening");
        }

        /// <inheritdoc />
        public IAdPlayerEnumerator PlayRewardVideoAd()
        {
            // With no loaded ad, returns the shared do-nothing enumerator. Otherwise, constructing
            // AdMobPlayerEnumerator shows the ad immediately.
            if (!HasRewardVideoAd)
            {
                return NoAdMobPlayerEnumerator.Instance;
            }


            return new AdMobPlayerEnumerator();
        }

        /// <inheritdoc />
        public void LoadAd()
        {
            //正在播放或已經LoadAd, 就不需要再進行LoadAd.
            if (AdMobPlayerEnumerator.IsPlaying || _loading || HasRewardVideoAd)
                return;

            _loading = true;
            Log("Start LoadAd");

            AdRequest request = new AdRequest.Builder()
                    .Build();

            RewardBasedVideoAd.Instance.LoadAd(request, _unitId);
        }

        /// <summary>
        /// IsLoaded is checked again after the ad closes, so a change from loaded to not loaded
        /// reaches listeners.
        /// </summary>
        void OnAdClosed(object sender, EventArgs e)
        {
            Log("OnAdClosed");
            TriggerRewardVideoAdLoadedChanged();
        }

        /// <summary>
        /// Clears _loading without raising the changed event, because availability stays false. The
        /// executor's next tick starts a new request.
        /// </summary>
        void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Log("OnAdFailedToLoad: " + e.Message);
            _loading = false;
        }

        void OnAdLoaded(object sender, EventArgs e)
        {
            Log("OnAdLoaded");
            _loading = false;
            TriggerRewardVideoAdLoadedChanged();
        }

        void TriggerRewardVideoAdLoadedChanged()
        {
            bool status = HasRewardVideoAd;

            if (_lastLoadedStatus != status)
            {
                _lastLoadedStatus = status;
                if (OnRewardVideoAdLoadedChanged != null)
                {
                    OnRewardVideoAdLoadedChanged();
                }
            }
        }

        /// <summary>
        /// Debug text goes only to OnDebugMessageReceived, and nothing is emitted when it has no
        /// subscriber.
        /// </summary>
        void Log(string msg)
        {
            if (OnDebugMessageReceived != null)
            {
                OnDebugMessageReceived(msg);

            }
        }

    }


}
