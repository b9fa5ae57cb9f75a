namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// 資源來源
    /// </summary>
    public enum AssetsFrom
    {
        /// <summary>
        /// 從網路下載的AssetBundle
        /// </summary>
        AssetBundle,

        /// <summary>
        /// 包在App裡的Resources
        /// </summary>
        Resources,
    }
}
