using System;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// 取得單一資源的請求 (可 yield return 等待)
    /// </summary>
    public interface IAssetRequest<TUnityAsset> : IDownload, IDisposable where TUnityAsset : UnityEngine.Object
    {
        /// <summary>
        /// 資源名稱
        /// </summary>
        string name { get; }

        /// <summary>
        /// 資源, 尚未取得為null
        /// </summary>
        TUnityAsset asset { get; }

        /// <summary>
        /// 是否已取得資源
        /// </summary>
        bool hasAsset { get; }
    }
}
