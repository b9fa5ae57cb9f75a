/*
 * Holds a table from bundle path to version, read once from a JSON text file and used to choose
 * which bundle version to download. Init must run as a coroutine before GetVersion returns real
 * values. Until then, and for any path not in the table, GetVersion returns -1. Reset empties the
 * table so that Init can run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
    public static class AssetBundleVersion
    {
        [JsonArray]
        private class Column
        {
            [JsonName(0)]
            public int version { get; set; }
        }

        public static bool IsLoaded
        {
            get; private set;
        }

        private static Dictionary<string, Column> _versions;

        public static int GetVersion(string url)
        {
            var ver = -1;

            if (IsLoaded)
            {
                Column ver_col;

                if (_versions.TryGetValue(url, out ver_col))
                {
                    ver = ver_col.version;
                }
            }
            else
            {
                Debug.LogWarning("AssetBundleVersion尚未初始化");
            }

            return ver;
        }

        public static void Reset()
        {
            IsLoaded = false;
            
            if (_versions != null)
            {
                _versions.Clear();
                _versions = null;
            }
        }

        public static  IEnumerator Init()
        {
            IsLoaded = false;

            var url = "textures/version.txt";

            var www = WWWMgr.LoadFromUrl(url);
            yield return www;
			
            if (!string.IsNullOrEmpty(www.error))
			{
				DebugEx.LogWarning(string.Format("載入[{0}]失敗:{1}", url, www.error));
			}

            // A failed download or bad JSON is swallowed and leaves an empty table, and IsLoaded
            // still becomes true, so every lookup then returns -1.
            try
            {
                _versions = Json.Parse(www.text).ConvertTo<Dictionary<string, Column>>(null);
            }
            catch
            {
            }

            _versions = _versions ?? new Dictionary<string, Column>();

            IsLoaded = true;
        }
    }
}
