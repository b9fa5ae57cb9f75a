using System.Collections;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// 資源集合 (一個AssetBundle或一個Resources路徑), 可 yield return 等待載入
    /// </summary>
    public interface IAssetCollection : IDownload
    {
        /// <summary>
        /// 來源
        /// </summary>
        AssetsFrom From { get; }

        /// <summary>
        /// 載入所有資源
        /// </summary>
        IEnumerator LoadAllAssetsAsync();

        /// <summary>
        /// 非同步取得資源
        /// </summary>
        IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object;

        /// <summary>
        /// 取得已載入的資源, 沒有為null
        /// </summary>
        TUnityAsset GetAsset<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object;

        /// <summary>
        /// 取得已載入的資源
        /// </summary>
        bool TryGetAsset<TUnityAsset>(string name, out TUnityAsset asset) where TUnityAsset : UnityEngine.Object;
    }
}
