/*
 * Getter for an asset bundle: CreateRequest turns the key into a cache-or-download LoadRequest,
 * and GetData returns the loaded bundle from it.
 */
using System;
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public class BundleGetter : BaseGetter
    {
        private string resKey;

        public BundleGetter(string key, int ver, string[] objectKeys = null)
            : base(key, ver)
        {
            // This is set only after CreateRequest has already run from the base constructor, so
            // CreateRequest cannot use ObjectKeys.
            ObjectKeys = objectKeys;
        }

        public string[] ObjectKeys
        {
            get;
            private set;
        }
        public override string ResKey
        {
            get { return resKey.ExRemoveExtension(); }
        }

        protected override void CreateRequest(string key, int ver)
        {
            // The caller's key is kept as given, so ResKey is derived from it rather than from the
            // key with LoaderManager.AndoridBundleName appended below.
            resKey = key;
            key = key.ExRemoveExtension() + LoaderManager.AndoridBundleName;
            Request = new LoadRequest(LoadType.CacheOrDownload, key, ver);
        }

        public override object GetData()
        {
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the BundleGetter data is null.");
                return null;
            }
            return Request.Data.assetBundle;
        }

        public override System.Type GetDataType()
        {
            return typeof(AssetBundle);
        }
    }
}
