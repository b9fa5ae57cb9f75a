/*
 * Variant of BundleDataRequest that loads each object key from the bundle as a GameObject and
 * stores it under the same Bundle2Res result key.
 */
using System.Collections;
using UnityEngine;

//這個專門處理載入的bundle是Gameobject,而且搭配res
public class GameObjBundleRequest : BundleDataRequest
{
	public GameObjBundleRequest(string key, int ver, params string[] objectKeys)
	 : base(key, ver, objectKeys)
	{
	}

	public override IEnumerator HandleBundleData(AssetBundle bundle)
	{
		for (int i = 0; i < ObjectKeys.Length; i++)
		{
            AssetBundleRequest req = bundle.LoadAssetAsync(ObjectKeys[i], typeof(GameObject));
			yield return req;
			if (req != null)
			{
				this.AddData(this.ResPaths(i), req.asset);
			}
		}
	}
}
