/*
 * Keeps one shared collection object per asset bundle and per Resources path, so repeated loads of
 * the same source return the same instance. Bundle entries are keyed by path plus version, and
 * resource entries by path alone. LoadSettings must have finished before the one-argument
 * LoadAssetBundle is used, because that overload looks the version up in AssetBundleVersion. Init
 * disposes every cached collection and resets the version table.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EngineU5.DatasManagerV2.Core;
using EngineU5.DatasManagerV2.Internal;

namespace EngineU5.DatasManagerV2
{
    public static class AssetMgr
    {
        private static Dictionary<string, IInternalAssetCollection> _bundleCaches = new Dictionary<string, IInternalAssetCollection>();
        private static Dictionary<string, IInternalAssetCollection> _resourcesCaches = new Dictionary<string, IInternalAssetCollection>();

        public static bool IsLoaded
        {
            get
            {
                return AssetBundleVersion.IsLoaded;
            }
        }

        public static void Init()
        {
            foreach (var asset in _bundleCaches)
            {
                asset.Value.Dispose();
            }

            foreach (var asset in _resourcesCaches)
            {
                asset.Value.Dispose();
            }

            _bundleCaches.Clear();
            _resourcesCaches.Clear();
            AssetBundleVersion.Reset();
        }

        public static IEnumerator LoadSettings()
        {
            yield return AssetBundleVersion.Init();
        }
        
        public static IAssetCollection LoadAssetBundle(string path)
        {
            // When the version table is not loaded or lacks the path, the version is -1, and that
            // value becomes part of the cache key.
            return LoadAssetBundle(path, AssetBundleVersion.GetVersion(path));
        }

        public static IAssetCollection LoadAssetBundle(string path, int version)
        {
            IInternalAssetCollection asset;
            // Example: path "ui/icons" at version 3 gives the key "ui/icons?v=3", so two versions
            // of one path are cached separately.
            var key = string.Format("{0}?v={1}", path, version);

            if (!_bundleCaches.TryGetValue(key, out asset))
            {
                // Creating the collection only starts its download, and the rest of the loading
                // happens when a caller iterates it.
                asset = new AssetBundleEx(path, version);
                _bundleCaches.Add(key, asset);
            }

            return asset;
        }

        public static IAssetCollection LoadResources(string path)
        {
            IInternalAssetCollection asset;

            if (!_resourcesCaches.TryGetValue(path, out asset))
            {
                asset = new ResourcesEx(path);
                _resourcesCaches.Add(path, asset);
            }

            return asset;
        }

        public static IEnumerable<UnityEngine.Object> GetAliveAssets()
        {
            // Lazily walks the bundle collections first, then the resource collections.
            foreach (var asset in _bundleCaches.Values.SelectMany(b => b.GetAliveAssets()))
            {
                yield return asset;
            }

            foreach (var asset in _resourcesCaches.Values.SelectMany(r => r.GetAliveAssets()))
            {
                yield return asset;
            }
        }
    }
}
