/*
 * Wraps one asset bundle download and acts as its own IEnumerator, so a coroutine that yields it
 * drives the work step by step. The constructor starts the download. MoveNext first runs the
 * download to the end and keeps the AssetBundle. Then, only when asked through LoadAllAssetsAsync
 * or GetAssetAsync, it loads all the bundle's assets and keeps them as weak references. An asset
 * that has been collected is no longer found, and a new GetAssetAsync reloads the assets. Dispose
 * unloads the bundle and sets an error that blocks further loading.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using EngineU5.DatasManagerV2.Core;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    internal class AssetBundleEx : IInternalAssetCollection
    {
        private IWWW _www;
        private AssetBundle _ab;
        private AssetBundleRequest _abReq;
        private WeakReference[] _assets;
        private bool _loadAssets;

        #region IDownloadApi

        public AssetBundleEx(string url, int version)
        {
            this.url = url;
            this.version = version;

            // The downloaded file name appends android and unity3d parts to url, so "ui/icons"
            // becomes "ui/icons.android.unity3d".
            var asset = string.Format("{0}.{1}.{2}", url, "android", "unity3d");
            _www = WWWMgr.LoadFromUrl(asset, version, true);
        }

        public string error { get; private set; }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        public string url { get; private set; }

        public int version { get; private set; }

        #endregion

        public AssetsFrom From
        {
            get { return AssetsFrom.AssetBundle; }
        }

        #region IEnumeratorApi

        public IEnumerator LoadAllAssetsAsync()
        {
            // Only sets the flag, so the caller must yield or iterate the returned object for
            // loading to happen.
            _loadAssets = true;
            return this;
        }

        object IEnumerator.Current
        {
            get { return null; }
        }

        #endregion

        public IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object
        {
            var asset = GetAsset<TUnityAsset>(name);

            if (asset != null)
            {
                return new AssetRequest<TUnityAsset>(url, name, version, asset);
            }

            // A collection that failed or was disposed keeps its error, so the returned request
            // ends at once with an error instead of restarting the load.
            if (error == null)
            {
                // Clearing isDone lets MoveNext get past its early exit again, so the assets are
                // loaded anew.
                isDone = false;
                progress = 0;

                _loadAssets = true;
            }

            return new AssetRequest<TUnityAsset>(name, this);
        }

        public TUnityAsset GetAsset<TUnityAsset>(string name = null) where TUnityAsset : UnityEngine.Object
        {
            if (_assets == null || _assets.Length == 0)
            {
                return null;
            }

            if (string.IsNullOrEmpty(name))
            {
                return
                    _assets.Where(w => w.IsAlive)
                        .Select(w => w.Target)
                        .OfType<TUnityAsset>()
                        .FirstOrDefault(a => a != null);
            }

            // OfType filters by asset type. For example, with a Texture and a Sprite both named
            // "icon", GetAsset<Sprite>("icon") returns the Sprite.
            return
                _assets.Where(w => w.IsAlive)
                    .Select(w => w.Target)
                    .OfType<TUnityAsset>()
                    .FirstOrDefault(a => a != null && a.name == name);
        }

        public bool TryGetAsset<TUnityAsset>(string name, out TUnityAsset asset) where TUnityAsset : UnityEngine.Object
        {
            asset = GetAsset<TUnityAsset>(name);
            return asset != null;
        }

        bool IEnumerator.MoveNext()
        {
            // There is nothing left to do once the download has finished and no asset load is
            // pending.
            if (isDone && !_loadAssets)
            {
                return false;
            }

            if (_www != null)
            {
                if (_www.MoveNext())
                {
                    progress = _www.progress;
                    return true;
                }

                // isDone becomes true here after the download alone, before any assets are loaded.
                isDone = true;
                progress = 1f;

                _ab = _www.assetBundle;
                _www.Dispose();
                _www = null;
            }

            // The bundle is null here when the download produced no AssetBundle. The error set
            // here then stops later GetAssetAsync calls from asking again.
            if (_ab == null)
            {
                error = "載入失敗";
                return false;
            }

            if (!_loadAssets)
            {
                return false;
            }

            // LoadAllAssetsAsync is started once per load and polled on each later MoveNext.
            if (_abReq == null)
            {
                _abReq = _ab.LoadAllAssetsAsync();
            }

            progress = _abReq.progress;
            isDone = _abReq.isDone;

            if (!isDone)
            {
                return true;
            }

            if (_abReq.allAssets != null && _abReq.allAssets.Length > 0)
            {
                // Only weak references are kept, so holding this collection does not keep the
                // assets alive.
                _assets = _abReq.allAssets.Select(a => new WeakReference(a)).ToArray();
            }
            else
            {
                error = "載入失敗";
            }

            progress = 1f;

            // Clearing the request and the flag lets a later GetAssetAsync start a fresh load.
            _abReq = null;
            _loadAssets = false;
            return false;
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            if (_www != null)
            {
                _www.Dispose();
                _www = null;
            }

            if (_ab != null)
            {
                // Unload(true) also unloads the assets already taken from the bundle.
                _ab.Unload(true);
                _ab = null;
            }

            _abReq = null;
            _assets = null;

            isDone = true;
            progress = 1f;
            error = "已呼叫Dispose()銷燬";
        }

        #region IInternalAssetCollection

        IEnumerable<UnityEngine.Object> IInternalAssetCollection.GetAliveAssets()
        {
            if (_assets == null || _assets.Length == 0)
            {
                yield break;
            }

            foreach (var asset in _assets.Where(w => w.IsAlive && w.Target as UnityEngine.Object != null).Select(w => w.Target as UnityEngine.Object))
            {
                yield return asset;
            }
        }

        #endregion
    }
}
