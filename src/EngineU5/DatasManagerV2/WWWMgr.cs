/*
 * Hands out shared WWWEx downloads keyed by URL plus version, keeps at most WWWMaxDownload of them
 * unfinished at once, and queues the rest. Init must run first to supply the patch path used for
 * remote URLs. A finishing WWWEx calls NextDownload to promote the oldest queued one. Failed ones
 * gather in a set while a single AskingRetry coroutine asks MainControl whether to resend.
 */
using Engine.Net;
using EngineU5.DatasManagerV2.Core;
using EngineU5.DatasManagerV2.Settings;
using EngineU5.DatasManagerV2.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EngineU5.DatasManagerV2
{
    /// <summary>
    /// 讀檔管理員
    /// </summary>
    public static class WWWMgr
    {
        /// <summary>
        /// 取得檔案路徑方法
        /// </summary>
        public delegate string PatchPathDelegate();
        
        /// <summary>
        /// 是否用本機檔
        /// </summary>
        public static bool IsLocation { get; set; }

        /// <summary>
        /// 已經存在的WWWEx
        /// </summary>
        static Dictionary<string, WWWEx> _wwwCaches = new Dictionary<string, WWWEx>();
        /// <summary>
        /// 正在等待的WWWEx
        /// </summary>
        static Dictionary<string, WWWEx> _wwwWaitings = new Dictionary<string, WWWEx>();
        /// <summary>
        /// 正在等待重試的網址
        /// </summary>
        static HashSet<WWWEx> _wwwRetrys = new HashSet<WWWEx>();
        /// <summary>
        /// 取得下載路徑
        /// </summary>
        static PatchPathDelegate _getPatchPath = null;
        

        public static void Init(PatchPathDelegate getPatchPath)
        {
            _getPatchPath = getPatchPath;
            
            // Dispose only lowers refCount, so entries still held elsewhere are not torn down
            // here, though both maps are cleared regardless.
            foreach (var kv in _wwwCaches)
            {
                kv.Value.Dispose();
            }
            _wwwCaches.Clear();

            foreach (var kv in _wwwWaitings)
            {
                kv.Value.Dispose();
            }
            _wwwWaitings.Clear();

            _wwwRetrys.Clear();
        }


        public static IWWW LoadFromUrl(string url)
        {
            // Version -1 without caching makes WWWEx use a time-based query value.
            return WWWMgr.LoadFromUrl(url, -1, false);
        }

        public static IWWW LoadFromUrl(string url, int version)
        {
            return WWWMgr.LoadFromUrl(url, version, false);
        }
        /// <summary>
        /// 從網路讀檔
        /// </summary>
        public static IWWW LoadFromUrl(string url, int version, bool cacheOrDownload)
        {
            // Calls with the same url and version share one object: loading "a.png" twice maps
            // both calls to "a.png?v=-1" and yields refCount 2.
            var link = String.Format("{0}?v={1}", url, version);
            WWWEx www = null;
            if (_wwwCaches.TryGetValue(link, out www) == false
                && _wwwWaitings.TryGetValue(link, out www) == false)
            {
                // Local mode reads from the WebPath folder under Application.dataPath instead of
                // the patch path.
                var webUrl = !IsLocation
                    ? String.Format("{0}{1}", _getPatchPath(), url)
                    : String.Format("file:///{0}/{1}{2}", UnityEngine.Application.dataPath, DMV2Settings.WebPath, url);

                www = new WWWEx(webUrl, version, cacheOrDownload);
                
                if (CheckDownloadsIsReachMax())
                {
                    // A queued WWWEx is marked waiting so its MoveNext idles until NextDownload
                    // promotes it.
                    www.isWaiting = true;
                    _wwwWaitings[link] = www;
                }
                else
                {
                    _wwwCaches[link] = www;
                }

            }
            ++www.refCount;

            return www;
        }

        /// <summary>
        /// 檢查下載數是否已達上限
        /// </summary>
        static bool CheckDownloadsIsReachMax()
        {
            // Only unfinished entries in the active map count; finished ones stay there without
            // blocking, and queued ones are not counted.
            return _wwwCaches.Where(kv => kv.Value.isDone == false).Count() >= DMV2Settings.WWWMaxDownload;
        }

        internal static void NextDownload()
        {
            if (_wwwWaitings.Count > 0 && CheckDownloadsIsReachMax() == false)
            {
                // Promotes one entry per call, the one created earliest.
                var kv = _wwwWaitings.OrderBy(pair => pair.Value.creationTime).First();
                _wwwWaitings.Remove(kv.Key);
                _wwwCaches.Add(kv.Key, kv.Value);
                kv.Value.isWaiting = false;                
            }
        }

        internal static void AskAndRetry(WWWEx www)
        {
            // Only the first failure starts the prompt; later ones join the set and are covered by
            // the same answer.
            if (_wwwRetrys.Count == 0)
            {
                CoroutineV2.StartCoroutine(AskingRetry());                
            }
            _wwwRetrys.Add(www);
        }

        static IEnumerator AskingRetry()
        {
            var askResult = new NetBaseControl.NetFailResult();

            yield return MainControl.Instance.OnResourceFail(askResult);
            
            if (askResult.IsResend)
            {
                foreach (var www in _wwwRetrys)
                {
                    // Resetting to -1 gives each download a full set of attempts again, and
                    // clearing isWaiting lets its MoveNext resume and start a new request.
                    www.retryTimes = -1;
                    www.isWaiting = false;                    
                }
                _wwwRetrys.Clear();
            }
            else
            {
                // Declined: a connection error event is broadcast instead.
                NetBaseEvent<NetConnectErrorEvent>.DispatchEvent(new NetConnectErrorEvent(NetConnectErrorType.RESULT_IS_NULL, null));
            }
        }

        internal static void RemoveDownloading(string url)
        {
            _wwwCaches.Remove(url);
        }
    }
}
