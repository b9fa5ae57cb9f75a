/*
 * Represents one typed asset lookup in an asset collection and can be yielded as a coroutine. The
 * first constructor builds a request that is already complete and holds its asset. The second
 * builds a pending request; each MoveNext advances the collection, copies its progress and isDone,
 * and on completion looks the asset up by name. A collection that already has an error gives a
 * request that is done at once, with an error message.
 */
using System;
using System.Collections;
using EngineU5.DatasManagerV2.Core;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    internal class AssetRequest<TUnityAsset> : IAssetRequest<TUnityAsset> where TUnityAsset : UnityEngine.Object
    {
        private IInternalAssetCollection _req;

        public AssetRequest(string url, string name, int version, TUnityAsset asset)
        {
            this.url = url;
            this.name = name;
            this.version = version;
            this.asset = asset;

            isDone = true;
            progress = 1f;

            // With no name given, the request takes the asset's own name, so name is filled in
            // after a success.
            if (name == null && asset != null)
            {
                this.name = asset.name;
            }
        }

        public AssetRequest(string name, IInternalAssetCollection req)
        {
            url = req.url;
            this.name = name;
            version = req.version;

            if (req.error != null)
            {
                isDone = true;
                progress = 1f;
                error = string.Format("載入{0}資源失敗: ({1}){2}@{3}", req.From, typeof(TUnityAsset).Name, name, url);
            }
            else
            {
                _req = req;
            }
        }

        #region IAssetRequestApi

        public string name { get; private set; }

        public TUnityAsset asset { get; private set; }

        public bool hasAsset
        {
            get { return asset != null; }
        }

        #endregion

        #region IDownloadApi

        public string error { get; private set; }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        public string url { get; private set; }

        public int version { get; private set; }

        #endregion

        #region IEnumeratorApi

        object IEnumerator.Current
        {
            get { return null; }
        }

        #endregion

        bool IEnumerator.MoveNext()
        {
            if (isDone || _req == null)
            {
                return false;
            }

            // The request loads nothing itself; each step advances the shared collection and reads
            // its state back.
            _req.MoveNext();

            progress = _req.progress;
            isDone = _req.isDone;

            if (!isDone)
            {
                return true;
            }

            {
                // A null name returns the first live asset of the type, as GetAsset does.
                asset = _req.GetAsset<TUnityAsset>(name);

                if (asset == null)
                {
                    error = string.Format("載入{0}資源失敗: ({1}){2}@{3}", _req.From, typeof(TUnityAsset).Name, name, url);
                }
                else if (name == null)
                {
                    name = asset.name;
                }
            }

            progress = 1f;
            // Dropping the collection reference makes later MoveNext calls return false at once.
            _req = null;
            return false;
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            _req = null;
            asset = null;

            isDone = true;
            progress = 1f;
            error = "物件已呼叫Dispose()銷燬";
        }
    }
}
