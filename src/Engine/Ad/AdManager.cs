/*
 * Static front for rewarded video ads that forwards every call to one IAdAdapter and re-raises
 * that adapter's two events as its own. _adapter starts as EmptyAdapter, which loads and plays
 * nothing. Initialize wires the event relays and initializes the adapter. It then creates a
 * persistent hidden object whose AdDelayLoadExecutor calls LoadAd on the adapter once a second.
 */
using System;
using Engine.Ad.Core;
using UnityEngine;

namespace Engine.Ad
{
    /// <summary>
    /// 廣告管理員
    /// </summary>
    public static class AdManager
    {
        static IAdAdapter _adapter = new EmptyAdapter();

        /// <summary>
        /// 獎勵式廣告播放狀態發生變換
        /// </summary>
        public static event Action OnRewardVideoAdLoadedChanged;

        /// <summary>
        /// 廣告訊息
        /// </summary>
        public static event Action<string> OnDebugMessageReceived;

        /// <summary>
        /// 是否已可以觀看獎勵式廣告
        /// </summary>
        public static bool HasRewardVideoAd
        {
            get { return _adapter.HasRewardVideoAd; }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="id">廣告id</param>
        public static void Initialize(string id)
        {
            // Calling Initialize more than once attaches another pair of relay handlers and
            // creates another executor object.
            _adapter.OnDebugMessageReceived += OnAdapterDebugMessageReceived;
            _adapter.OnRewardVideoAdLoadedChanged += OnAdapterRewardVideoAdLoadedChanged;

            _adapter.Initialize(id);

            Type type = typeof(AdDelayLoadExecutor);
            // The GameObject constructor adds the component at once, so its Awake starts the
            // repeat timer before Init below supplies the adapter. The executor's null check
            // covers that gap. DontSave keeps the object out of saved scenes, and
            // DontDestroyOnLoad keeps it alive across scene loads.
            var executorObj = new GameObject(type.Name, type);
            executorObj.hideFlags = HideFlags.DontSave;
            GameObject.DontDestroyOnLoad(executorObj);

            var executor = executorObj.GetComponent<AdDelayLoadExecutor>();
            executor.Init(_adapter);
        }

        /// <summary>
        /// 播放獎勵式廣告
        /// </summary>
        /// <returns></returns>
        public static IAdPlayerEnumerator PlayRewardVideoAd()
        {
            return _adapter.PlayRewardVideoAd();
        }

        /// <summary>
        /// Both relays check for null so they skip raising an event that has no subscribers.
        /// </summary>
        static void OnAdapterRewardVideoAdLoadedChanged()
        {
            if (OnRewardVideoAdLoadedChanged != null)
            {
                OnRewardVideoAdLoadedChanged();
            }
        }

        static void OnAdapterDebugMessageReceived(string msg)
        {
            if (OnDebugMessageReceived != null)
            {
                OnDebugMessageReceived(msg);
            }
        }

    }
}
