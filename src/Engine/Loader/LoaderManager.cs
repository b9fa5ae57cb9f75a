using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// 下載管理員: 從patch server(或本機 Assets/_Web_/)下載檔案
    /// </summary>
    public static class LoaderManager
    {
        /// <summary>
        /// AssetBundle檔的平台副檔名
        /// </summary>
        public const string AndoridBundleName = ".android.unity3d";

        /// <summary>
        /// 本機檔目錄 (Application.dataPath 底下)
        /// </summary>
        private const string LocationPath = "/_Web_/";

        /// <summary>
        /// 沒有進度多久算逾時(秒)
        /// </summary>
        private const float Timeout = 15f;

        /// <summary>
        /// 失敗重試次數
        /// </summary>
        private const int MaxRetry = 2;

        private static Func<string> _getPatchPath;

        /// <summary>
        /// 是否用本機檔 (Assets/_Web_/)
        /// </summary>
        public static bool IsLocation { get; set; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="getPatchPath">取得patch server網址 (依伺服器類型)</param>
        public static void Initialize(Func<string> getPatchPath)
        {
            _getPatchPath = getPatchPath;
        }

        /// <summary>
        /// 檔名轉成AssetBundle檔名: "images/a.png" => "images/a.android.unity3d"
        /// </summary>
        public static string ChangeToBundlePath(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            int dot = key.LastIndexOf('.');
            int slash = key.LastIndexOf('/');
            if (dot > slash)
            {
                key = key.Substring(0, dot);
            }

            return key + AndoridBundleName;
        }

        /// <summary>
        /// 檔名轉成下載網址 (完整網址不變)
        /// </summary>
        public static string GetUrl(string fileName)
        {
            if (IsUrl(fileName))
            {
                return fileName;
            }

            if (IsLocation)
            {
                return "file:///" + Application.dataPath + LocationPath + fileName;
            }

            var patchPath = _getPatchPath != null ? _getPatchPath() : string.Empty;
            return patchPath + fileName;
        }

        /// <summary>
        /// 下載: 完成後 request.Data 是結果 (失敗為null); 等待期間每個frame yield null
        /// </summary>
        public static IEnumerator AddLoadRequest(LoadRequest request)
        {
            var url = GetUrl(request.FileName);
            if (request.Ver >= 0 && !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                url += (url.IndexOf('?') >= 0 ? "&v=" : "?v=") + request.Ver;
            }

            request.Data = null;
            request.Error = null;

            for (int retry = 0; retry <= MaxRetry; retry++)
            {
                var www = (request.Type == LoadType.CacheOrDownload && request.Ver >= 0)
                    ? WWW.LoadFromCacheOrDownload(url, request.Ver)
                    : new WWW(url);

                var wait = WaitWWW(www, p => LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_PROGRESS, request.FileName, new object[] { p })));
                while (wait.MoveNext())
                {
                    yield return null;
                }

                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    request.Data = www;
                    LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_COMPLETE, request.FileName, new object[] { true }));
                    yield break;
                }

                request.Error = www.isDone ? www.error : "timeout";
                DebugEx.LogWarning("下載失敗[", retry + 1, "/", MaxRetry + 1, "]: ", url, " ", request.Error);
                www.Dispose();
            }

            DebugEx.LogError("下載失敗: ", url, " ", request.Error);
            LoadEvent.DispatchEvent(new LoadEvent(LoadEventType.EVENT_TYPE_LOAD_COMPLETE, request.FileName, new object[] { false }));
        }

        /// <summary>
        /// 等待WWW完成; 一段時間(真實時間)沒有進度就放棄. 每個frame yield null
        /// </summary>
        internal static IEnumerator WaitWWW(WWW www, Action<float> onProgress = null)
        {
            var idle = Stopwatch.StartNew();
            float lastProgress = -1f;

            while (!www.isDone)
            {
                float progress = www.progress;
                if (progress != lastProgress)
                {
                    lastProgress = progress;
                    idle.Reset();
                    idle.Start();

                    if (onProgress != null)
                    {
                        onProgress(progress);
                    }
                }

                if (idle.Elapsed.TotalSeconds > Timeout)
                {
                    yield break;
                }

                yield return null;
            }
        }

        private static bool IsUrl(string fileName)
        {
            return fileName.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || fileName.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                || fileName.StartsWith("file:", StringComparison.OrdinalIgnoreCase);
        }
    }
}
