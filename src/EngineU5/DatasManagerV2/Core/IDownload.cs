using System.Collections;

namespace EngineU5.DatasManagerV2.Core
{
    /// <summary>
    /// 下載狀態 (可 yield return 等待完成)
    /// </summary>
    public interface IDownload : IEnumerator
    {
        /// <summary>
        /// 錯誤訊息, 成功為null
        /// </summary>
        string error { get; }

        /// <summary>
        /// 是否完成
        /// </summary>
        bool isDone { get; }

        /// <summary>
        /// 進度 (0~1)
        /// </summary>
        float progress { get; }

        /// <summary>
        /// 路徑
        /// </summary>
        string url { get; }

        /// <summary>
        /// 版號
        /// </summary>
        int version { get; }
    }
}
