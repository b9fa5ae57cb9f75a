/*
 * Loads assets from Unity Resources for one path and serves them by type and name, acting as its
 * own IEnumerator so a coroutine can wait on it. GetAssetAsync loads Sprites at once with LoadAll,
 * or starts Resources.LoadAsync for other types; MoveNext polls that request and stores the
 * result. Loaded objects are held only through weak references, so lookups skip any that have been
 * collected or destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineU5.DatasManagerV2.Core;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    /// <summary>
    /// Resources讀檔
    /// </summary>
    internal class ResourcesEx : IInternalAssetCollection
    {
        ResourceRequest _req = null;
        WeakReference[] _assets = null;

        public ResourcesEx(string url)
        {
            this.url = url;
            // Starting done means iterating before any request ends at once.
            this.isDone = true;
            this.progress = 1.0f;
        }

        public string error { get; private set; }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        public string url { get; private set; }

        public int version { get; private set; }

        public AssetsFrom From { get { return AssetsFrom.Resources; } }

        object IEnumerator.Current { get { return null; } }

        public IEnumerator LoadAllAssetsAsync()
        {
            return this;
        }


        public IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object
        {
            if (_assets == null)
            {
                if (typeof(TUnityAsset) == typeof(Sprite))
                {
                    // LoadAll returns every object at the path, sub-assets included, so sprites
                    // sliced from one texture can later be found by name.
                    var assets = Resources.LoadAll(this.url);
                    if (assets != null && assets.Length > 0)
                    {
                        _assets = assets.Select(a => new WeakReference(a)).ToArray();
                    }
                    else
                    {
                        // A set error also stops the async fallback below.
                        error = "載入失敗";
                    }
                }
            }

            var asset = GetAsset<TUnityAsset>(name);
            if (asset != null)
            {
                return new AssetRequest<TUnityAsset>(url, name, version, asset);
            }
            else if (error == null)
            {
                // Marked in progress so callers waiting on this enumerator keep polling until
                // MoveNext sees the request finish.
                isDone = false;
                progress = 0.0f;
                _req = Resources.LoadAsync(url);
            }
            return new AssetRequest<TUnityAsset>(name, this);
        }

        /// <summary>
        /// 取得物件
        /// </summary>        
        public TUnityAsset GetAsset<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object
        {
            if (_assets == null || _assets.Length == 0) return null;
            // The != null test uses Unity's check, so destroyed objects are skipped too; with a
            // null name the first living asset of the type is returned.
            return _assets.Where(w => w.IsAlive).Select(w => w.Target).OfType<TUnityAsset>().FirstOrDefault(a => a != null && (name == null || a.name == name));
        }

        public bool TryGetAsset<TUnityAsset>(string name, out TUnityAsset asset) where TUnityAsset : UnityEngine.Object
        {
            asset = GetAsset<TUnityAsset>(name);
            return asset != null;
        }

        bool IEnumerator.MoveNext()
        {
            if (isDone || _req == null) return false;

            progress = _req.progress;
            isDone = _req.isDone;
            if (isDone == false)
            {
                return true;
            }

            // LoadAsync yields one asset, so the list is replaced with that single entry.
            if (_req.asset != null)
            {
                _assets = new WeakReference[] { new WeakReference(_req.asset) };
            }
            else
            {
                error = "載入失敗";
            }
            progress = 1.0f;
            _req = null;
            return false;
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            _assets = null;
            _req = null;
            isDone = true;
            progress = 1.0f;
            // For non-Sprite types the error text keeps a later GetAssetAsync from starting a new
            // load.
            error = "物件已呼叫Dispose()銷燬";
        }

        IEnumerable<UnityEngine.Object> IInternalAssetCollection.GetAliveAssets()
        {
            if (_assets == null || _assets.Length == 0) yield break;

            foreach (var asset in _assets.Where(w => w.IsAlive && (UnityEngine.Object)w.Target != null).Select(w => (UnityEngine.Object)w.Target))
            {
                yield return asset;
            }
        }
    }
}
