/*
 * Loads every bundle in urls, then asks each IImageBody under this object, inactive ones included,
 * to set its image. At that point each body finds its asset already loaded and can assign it at
 * once.
 */
using System.Collections;
using System.Linq;
using EngineU5.DatasManagerV2;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Components
{
    public class PreloadImageBodys : MonoBehaviour
    {
        public string[] urls;

        public IEnumerator PreloadAndSetImages()
        {
            if (!Application.isPlaying || urls == null || urls.Length == 0)
            {
                yield break;
            }

            yield return CoroutineV2.Parallel(
                urls.Select(u => AssetMgr.LoadAssetBundle(u).LoadAllAssetsAsync()).ToArray());
            SetImages();
        }

        public void SetImages()
        {
            // Unity's == reports a destroyed component as null, so this stops if the object was
            // destroyed during loading.
            if (this == null)
            {
                return;
            }

            var toSetObjs = GetComponentsInChildren<DatasManagerV2.Core.IImageBody>(true);

            foreach (var obj in toSetObjs)
            {
                obj.SetImage();
            }
        }
    }
}
