namespace Engine.Loader
{
    /// <summary>
    /// 下載方式
    /// </summary>
    public enum LoadType
    {
        /// <summary>
        /// 直接下載
        /// </summary>
        Download,

        /// <summary>
        /// 有快取(同版號)就用快取, 否則下載 (AssetBundle)
        /// </summary>
        CacheOrDownload,
    }
}
