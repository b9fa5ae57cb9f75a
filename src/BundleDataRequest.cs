/*
 * Describes a request for one or more named assets inside a single bundle, and feeds the bundle
 * path of DatasManager.Load. DatasManager.Bundle2Res gives each object key its own result key, so
 * the assets are stored and found separately while sharing one download path built from the bundle
 * key. HandleBundleData copies the loaded assets into the request's results.
 */
using System;
using System.Collections;
using UnityEngine;
using Engine.Datas;
using Engine.Loader;

public class BundleDataRequest : BaseDataRequest
{
    public BundleDataRequest(string key, int ver, params string[] objectKeys)
        : base(key, ver)
    {
        ObjectKeys = objectKeys;
    }

    public virtual string[] ObjectKeys
    {
        get;
        protected set;
    }
    public override string ResPath
    {
        // Only a single-key request has a main path; with several keys ResPath is empty.
        get { return IsCheckLocal ? this.ResPaths(0) : string.Empty; }
    }
    public override bool IsCheckLocal
    {
        get { return ObjectKeys != null && ObjectKeys.Length == 1; }
    }

    public virtual string ResPaths(int i)
    {
        if (ObjectKeys == null)
        {
            return string.Empty;
        }
        return DatasManager.Bundle2Res(_key, ObjectKeys[i]);
    }

    public override string DownloadPath
    {
        get { return LoaderManager.ChangeToBundlePath(_key); }
    }

    public override object GetData(LoadRequest request)
    {
        if (request.Data == null)
        {
            DebugEx.LogError("[Error] the BundleGetter data is null.");
            return null;
        }
        return request.Data.assetBundle;
    }

    public virtual IEnumerator HandleBundleData(AssetBundle bundle)
    {
        for (int i = 0; i < ObjectKeys.Length; i++)
        {
            // Assets load in key order, with one yield for each asset.
            AssetBundleRequest req = bundle.LoadAssetAsync(ObjectKeys[i], typeof(UnityEngine.Object));
            yield return req;
            if (req != null)
            {
                this.AddData(this.ResPaths(i), req.asset);
            }
        }
    }

    public override System.Type GetDataType()
    {
        return typeof(AssetBundle);
    }
}
