using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Settings
{
    /// <summary>
    /// 偏好設定
    /// </summary>
    public class DMV2Settings
    {
        /// <summary>
        /// AssetBundle檔案副檔名
        /// </summary>
        public const string AssetBundleExtension = "unity3d";
        /// <summary>
        /// AssetBundle版號檔名
        /// </summary>
        public const string AssetBundleVersionFileName = "textures/version.txt";
        /// <summary>
        /// 平台副檔名
        /// </summary>
        public const string PlatformExtension = "android";
        /// <summary>
        /// WWW同時最大多少下載
        /// </summary>
        public const int WWWMaxDownload = 8;
        /// <summary>
        /// WWW最大逾時秒數
        /// </summary>
        public const int WWWTimeout = 10;
        /// <summary>
        /// WWW最大重試次數
        /// </summary>
        public const int WWWMaxRetry = 3;
        /// <summary>
        /// 貼圖存放目錄
        /// </summary>
        /// <remarks>
        /// 只限定用在Resource讀檔
        /// </remarks>
        public const string TexturePath = "textures/";

        //以下提供參考
        /// <summary>
        /// 瀏覽器存放目錄
        /// </summary>
        public const string WebPath = "_Web_/";

        /// <summary>
        /// Project-relative form of WebPath; local loads in WWWMgr build their path from
        /// Application.dataPath and WebPath instead.
        /// </summary>
        public const string AssetsWebPath = "Assets/_Web_/";
        /// <summary>
        /// AssetsWebPath followed by TexturePath.
        /// </summary>
        public const string AssetsWebTexturePath = "Assets/_Web_/textures/";
    }
}
