namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// 會自己從AssetBundle設定圖片的元件 (ImageBody, RawImageBody)
    /// </summary>
    public interface IImageBody
    {
        /// <summary>
        /// 已載入時立即設定圖片
        /// </summary>
        void SetImage();
    }
}
