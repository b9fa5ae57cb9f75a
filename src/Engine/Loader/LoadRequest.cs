using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// 下載請求: 交給 LoaderManager.AddLoadRequest 下載, 完成後 Data 是下載結果(失敗為null)
    /// </summary>
    public class LoadRequest
    {
        /// <param name="type">下載方式</param>
        /// <param name="fileName">patch server 上的相對路徑, 或完整網址</param>
        /// <param name="ver">版號, 小於0表示不帶版號</param>
        public LoadRequest(LoadType type, string fileName, int ver = -1)
        {
            Type = type;
            FileName = fileName;
            Ver = ver;
        }

        /// <summary>
        /// 下載方式
        /// </summary>
        public LoadType Type { get; private set; }

        /// <summary>
        /// 檔名
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 版號
        /// </summary>
        public int Ver { get; private set; }

        /// <summary>
        /// 下載結果, 失敗為null
        /// </summary>
        public WWW Data { get; set; }

        /// <summary>
        /// 失敗原因
        /// </summary>
        public string Error { get; internal set; }
    }
}
