/*
 * Wraps one Unity WWW download shared by several callers through refCount, and is stepped as a
 * coroutine through MoveNext. MoveNext starts the request lazily, tracks progress, and restarts it
 * after an error or a stall longer than WWWTimeout, up to WWWMaxRetry times. Past that it sets
 * isWaiting and hands itself to WWWMgr.AskAndRetry, which may reset the count. On success, and
 * when stepped after disposal, it calls WWWMgr.NextDownload so a queued download can start.
 */
using System.Collections.Generic;
using System;
using EngineU5.DatasManagerV2.Core;
using EngineU5.DatasManagerV2.Settings;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    /// <summary>
    /// WWW讀檔
    /// </summary>
    internal class WWWEx : IWWW
    {
        WWW _www = null;
        bool _cacheOrDownload = false;
        float _lastIdleTime = 0.0f;
        float _lastProgress = 0.0f;

        public WWWEx(string url, int version, bool cacheOrDownload)
        {
            this.url = url;
            this.version = version;
            // Starting at -1 means the first StartWWW brings it to 0; with WWWMaxRetry 3 the calls
            // at -1, 0, 1 and 2 succeed, so a download gets four attempts before the call at 3
            // fails.
            this.retryTimes = -1;
            _cacheOrDownload = cacheOrDownload;
            this.creationTime = Time.realtimeSinceStartup;
        }

        public UnityEngine.AssetBundle assetBundle
        {
            get { return _www.GetAssetOrDefault(w => w.assetBundle); }
        }

        public UnityEngine.AudioClip audioClip
        {
            get { return _www.GetAssetOrDefault(w => w.GetAudioClip()); }
        }

        public byte[] bytes
        {
            get { return _www.GetAssetOrDefault(w => w.bytes); }
        }

        public int bytesDownloaded
        {
            get { return _www.GetAssetOrDefault(w => w.bytesDownloaded); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return _www.GetAssetOrDefault(w => w.responseHeaders); }
        }

        public int size
        {
            get { return _www.GetAssetOrDefault(w => w.size); }
        }

        public string text
        {
            get { return _www.GetAssetOrDefault(w => w.text); }
        }

        public UnityEngine.Texture2D texture
        {
            get { return _www.GetAssetOrDefault(w => w.texture); }
        }

        public UnityEngine.Texture2D textureNonReadable
        {
            get { return _www.GetAssetOrDefault(w => w.textureNonReadable); }
        }

        public string url { get; private set; }
        public int version { get; private set; }
        public float progress { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        object System.Collections.IEnumerator.Current 
        { 
            get { return null; } 
        }

        internal int refCount { get; set; }

        internal bool isWaiting { get; set; }

        internal float creationTime { get; private set; }

        internal int retryTimes { get; set; }

        bool StartWWW()
        {
            // Out of attempts: the current request is released, and false tells MoveNext to ask
            // WWWMgr whether to retry.
            if (retryTimes >= DMV2Settings.WWWMaxRetry)
            {
                _www.Dispose();
                _www = null;
                return false;
            }

            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }

            var v = version;
            // Without caching and with a negative version, the query value becomes whole seconds
            // elapsed since a fixed moment, so each attempt requests a different URL.
            if (_cacheOrDownload == false && v < 0)
            {
                var elapse = (DateTime.Now - new DateTime(2016, 9, 1));
                v = (int)elapse.TotalSeconds;
            }
            var url = String.Format("{0}?v={1}", this.url, v);

            if (_cacheOrDownload)
            {
                // The same v doubles as the cache version, so a changed version forces a new
                // download.
                _www = WWW.LoadFromCacheOrDownload(url, v);
            }
            else
            {
                _www = new WWW(url);
            }


            ++retryTimes;
            // -1 can never equal a real progress value, so the next MoveNext resets the idle
            // timer.
            _lastProgress = -1.0f;
            return true;
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            // While queued or awaiting a retry answer, the coroutine stays alive without touching
            // the request.
            if (isWaiting) return true;
            if (isDone)
            {
                WWWMgr.NextDownload();
                return false;
            }

            if (_www == null)
            {
                // Also restarts after a granted retry, since the exhausted request was set to
                // null.
                StartWWW();
            }

            progress = _www.progress;
            error = _www.error;
            isDone = _www.isDone;

            if (isDone == false)
            {
                if (progress != _lastProgress)
                {
                    _lastProgress = progress;
                    _lastIdleTime = Time.realtimeSinceStartup;
                }

                // Example: with WWWTimeout 10, progress stuck at 0.4 since time 20 triggers a
                // restart once the clock passes 30.
                if (Time.realtimeSinceStartup - _lastIdleTime > DMV2Settings.WWWTimeout)
                {
                    if (StartWWW())
                    {
                        this.isDone = false;
                        this.progress = 0;
                    }
                    else
                    {
                        // Held as not done with progress 0 so waiters keep polling while the
                        // answer is pending.
                        this.isDone = false;
                        this.progress = 0;
                        this.isWaiting = true;
                        WWWMgr.AskAndRetry(this);
                    }
                }
            }
            else
            {
                // A finished request with no error is success; any error leads to a restart or a
                // retry prompt, like a timeout.
                if (error == null)
                {
                    this.progress = 1.0f;
                    WWWMgr.NextDownload();
                    return false;
                }
                else
                {
                    if (StartWWW())
                    {
                        this.isDone = false;
                        this.progress = 0;
                    }
                    else
                    {
                        this.isDone = false;
                        this.progress = 0;
                        this.isWaiting = true;
                        WWWMgr.AskAndRetry(this);
                    }
                }
            }

            return true;
        }

        void System.Collections.IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            // Each LoadFromUrl call added one reference; the request is torn down only when the
            // last holder disposes.
            --refCount;

            if (refCount == 0)
            {
                if (_www != null)
                {
                    _www.Dispose();
                }
                _www = null;
                isDone = true;
                error = "物件已呼叫Dispose()銷燬";
                progress = 1.0f;
                WWWMgr.RemoveDownloading(this.url);
            }
        }
    }
}
