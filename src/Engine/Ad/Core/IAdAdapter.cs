using System;

namespace Engine.Ad.Core
{
    /// <summary>
    /// 廣告平台的接口 (AdMob, UnityAds ...)
    /// </summary>
    public interface IAdAdapter
    {
        /// <summary>
        /// 獎勵式廣告播放狀態發生變換
        /// </summary>
        event Action OnRewardVideoAdLoadedChanged;

        /// <summary>
        /// 廣告訊息
        /// </summary>
        event Action<string> OnDebugMessageReceived;

        /// <summary>
        /// 是否已可以觀看獎勵式廣告
        /// </summary>
        bool HasRewardVideoAd { get; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="id">廣告id</param>
        void Initialize(string id);

        /// <summary>
        /// 播放獎勵式廣告
        /// </summary>
        IAdPlayerEnumerator PlayRewardVideoAd();

        /// <summary>
        /// 載入廣告 (AdDelayLoadExecutor 定時呼叫)
        /// </summary>
        void LoadAd();
    }
}
