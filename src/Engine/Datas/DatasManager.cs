/*
 * Static loader that resolves texture and bundle requests, first from a shared DatasStorage, then
 * from Resources, then from the network. Initialize must run before any other call, because the
 * storage and queue fields start null. Load fills the request, and only when something is still
 * missing does it start LoadWebDataV2 or LoadBundleDataV2 as a coroutine and wait on it; these
 * write results back into both the request and the storage. Bundle downloads are throttled by a
 * static set of in-flight download paths and a count of bundles being unpacked, shared by all
 * callers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    public class DatasManager
    {
        /// <summary>
        /// LoadBundleDataV2 waits while more paths than this are in flight; the next limit works
        /// the same way for bundles being unpacked.
        /// </summary>
        const int MAX_DOWNLOAD_COUNT = 6;
        const int MAX_BUNDLE_LOAD_COUNT = 3;
        private static DatasStorage _datasStorage;
        //變更的wwwu清單: wwwPath,lock？
        private static Dictionary<string, bool> _loadingPathQueue;
        /// <summary>
        /// Counts bundles being unpacked. It is incremented before the null-bundle check and
        /// decremented on both exits after it.
        /// </summary>
        private static int _loadingBundleCount;

        private enum DataType
        {
            Texture,
            AudioClip,
            Text
        }

        public DatasManager()
        {
        }

        /// <summary>
        /// 為了使用到 _datasStorage，所以在第一次 call 前需要 call 這個 function
        /// </summary>
        public static void Initialize()
        {
            _datasStorage = new DatasStorage();
            _loadingPathQueue = new Dictionary<string, bool>();
            _loadingBundleCount = 0;
        }

		public static void RemoveStorage(string key)
		{
			_datasStorage.Remove (key);
		}

		public static void ClearWeak()
		{
            _datasStorage.Clear(StorageType.WeakSave);
            // Once storage drops its references, Resources.UnloadUnusedAssets can free assets
            // nothing else refers to.
            Resources.UnloadUnusedAssets();
		}
		public static void ClearAll()
		{
            _datasStorage.ClearAll();
            Resources.UnloadUnusedAssets();
		}

        public static object GetFromDataStorage(string key, int ver)
        {
            return _datasStorage.Load(key, ver);
        }

        /// <summary>
        /// Joins the two keys, each passed through ExRemoveExtension, with a slash, giving the
        /// result key used by bundle requests and by storage.
        /// </summary>
        public static string Bundle2Res(string bundleName, string objectKey)
        {
            return bundleName.ExRemoveExtension() + "/" + objectKey.ExRemoveExtension();
        }

        public static IEnumerator Preload(TextureDataRequest request)
        {
            return Preload(request, _datasStorage);
        }

        public static IEnumerator Preload(TextureDataRequest request, DatasStorage datasStorage)
        {
            return Load(request, datasStorage);
        }

        public static IEnumerator Load(TextureDataRequest request, DatasStorage datasStorage, System.Action completeByLoadCache = null, System.Action completeByLoadWeb = null)
        {
            // Storage is tried first, and Resources only when ver is at most 1 and storage had
            // nothing; with ver above 1 a storage miss goes straight to the web.
            string key = request.ResPath;
            int ver = request.Ver;
            object data = null;

            data = datasStorage.Load(key, ver);
            if (ver <= 1 && data == null)
            {
                if (request.IsAsyncRes)
                {
                    ResourceRequest resReq = Resources.LoadAsync(key, typeof(object));
                    yield return resReq;
                    if (resReq.asset != null)
                    {
                        data = resReq.asset;
                    }
                }
                else
                {
                    data = Resources.Load(key, typeof(object));
                }
            }

            if (data != null)
            {
                // The data is stored under ResPath, so Count becomes 1 and MainData finds it.
                request[key] = data;
            }

            // Count is zero only when neither storage nor Resources had the texture. The download
            // then runs, and completeByLoadWeb is called after it whether or not data arrived.
            if (request.Count == 0)
            {
                yield return CoroutineV2.StartCoroutine(LoadWebDataV2(request, datasStorage));

                if (completeByLoadWeb != null)
                {
                    completeByLoadWeb();
                }
            }
            else if (completeByLoadCache != null)
            {
                completeByLoadCache();
            }
        }

        public static IEnumerator Preload(BundleDataRequest request)
        {
            return Preload(request, _datasStorage);
        }

        public static IEnumerator Preload(BundleDataRequest request, DatasStorage datasStorage)
        {
            return Load(request, datasStorage, null, null);
        }

        public static IEnumerator Load(BundleDataRequest request, System.Action complete = null)
        {
            return Load(request, _datasStorage, complete, complete);
        }

        public static IEnumerator Load(BundleDataRequest request, System.Action completeByLoadCache, System.Action completeByLoadBundle)
        {
            return Load(request, _datasStorage, completeByLoadCache, completeByLoadBundle);
        }

        public static IEnumerator Load(BundleDataRequest request, DatasStorage datasStorage, System.Action completeByLoadCache, System.Action completeByLoadBundle)
        {
            // A null or empty key list ends the coroutine without calling either callback.
            if (request.ObjectKeys == null ||
                request.ObjectKeys.Length == 0)
            {
                yield break;
            }

            for (int i = 0; i < request.ObjectKeys.Length; i++)
            {
                string key = request.ResPaths(i);
                int ver = request.Ver;
                object data = null;

                data = datasStorage.Load(key, ver);
                if (ver <= 1 && data == null)
                {
                    if (request.IsAsyncRes)
                    {
                        ResourceRequest resReq = Resources.LoadAsync(key, typeof(object));
                        yield return resReq;
                        if (resReq.asset != null)
                        {
                            data = resReq.asset;
                        }
                    }
                    else
                    {
                        data = Resources.Load(key, typeof(object));
                    }
                }

                if (data != null)
                {
                    request[key] = data;
                }
            }

            // Any key not found locally sends the whole request to LoadBundleDataV2. For example,
            // with 3 keys and 2 found, Count is 2, not 3, so the bundle is loaded.
            if (request.Count != request.ObjectKeys.Length)
            {
                yield return CoroutineV2.StartCoroutine(LoadBundleDataV2(request, datasStorage));

                if (completeByLoadBundle != null)
                {
                    completeByLoadBundle();
                }
            }
            else if (completeByLoadCache != null)
            {
                completeByLoadCache();
            }
        }


        public static IEnumerator LoadWebDataV2(TextureDataRequest request, DatasStorage datasStorage)
        {
            // Always a plain Download, not cache-or-download, using the request's DownloadPath and
            // Ver.
            LoadRequest loadReq = new LoadRequest(LoadType.Download, request.DownloadPath, request.Ver);
            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            yield return LoaderManager.AddLoadRequest(loadReq);

            // The request subclass converts the finished LoadRequest; null means nothing is added
            // to the request or to storage.
            object data = request.GetData(loadReq);
            if (data == null)
            {
                //是Warning因為LoaderManager會訂出Error，不需在此再送多一次
                DebugEx.LogWarning("Finish(Warning)", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            }
            else
            {
                DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
                // Both the request and storage key the result by ResPath, the key Load looks up
                // next time.
                request.AddData(request.ResPath, data);
                datasStorage.Add(request.ResPath, data, request.Ver, request.StorageType);
            }
        }

        public static IEnumerator LoadBundleDataV2(BundleDataRequest request, DatasStorage datasStorage)
        {
            if (request.ObjectKeys == null ||
                    request.ObjectKeys.Length == 0)
            {
                yield break;
            }

            string downloadPath = request.DownloadPath;
            // Waits one frame at a time while another call is fetching the same bundle or more
            // than MAX_DOWNLOAD_COUNT paths are in flight.
            while (_loadingPathQueue.ContainsKey(downloadPath) ||
                _loadingPathQueue.Count > MAX_DOWNLOAD_COUNT)
            {
                yield return null;
            }
            bool needDownload = false;
            // After the wait, storage may hold assets that another call loaded; if every key is
            // there the download is skipped, while the first miss stops the check and forces the
            // download.
            for (int i = 0, max = request.ObjectKeys.Length; i < max; i++)
            {
                string resKey = request.ResPaths(i);
                int resVer = request.Ver;
                object data = datasStorage.Load(resKey, resVer);
				if (data != null)
				{
					request[resKey] = data;
				} 
				else 
				{
					needDownload = true;
					break;
				}
			}
			if (!needDownload)
			{
				yield break;
			}

            // The path is registered before the first yield, so concurrent calls for it wait;
            // every exit below removes it.
            _loadingPathQueue.Add(downloadPath, true);
            LoadRequest loadReq = new LoadRequest(LoadType.CacheOrDownload, downloadPath, request.Ver);
            DebugEx.Log("Start", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            yield return LoaderManager.AddLoadRequest(loadReq);
            DebugEx.Log("Finish", "[", loadReq.Type, "] Load [", loadReq.FileName, "] Ver [", loadReq.Ver, "]");
            if (loadReq.Data == null)
            {
                DebugEx.LogWarning("下載Bundle [" + request.DownloadPath + "] 發生錯誤");
                _loadingPathQueue.Remove(downloadPath);
                yield break;
            }
            //載入 Bundle 內的資料
            while (_loadingBundleCount > MAX_BUNDLE_LOAD_COUNT)
            {
                yield return null;
            }
            // The count is raised before the null check, so the failure branch must lower it
            // again.
            _loadingBundleCount++;
            if (loadReq.Data.assetBundle == null)
            {
                //當Bundle 來源是 Cache 時，會因為版次不匹配而被 LoaderManager close 掉
                DebugEx.LogWarning("讀取Bundle [" + request.DownloadPath + "] 發生錯誤");
                _loadingPathQueue.Remove(downloadPath);
                _loadingBundleCount--;
                yield break;
            }

            yield return CoroutineV2.StartCoroutine(request.HandleBundleData(loadReq.Data.assetBundle));
            // Unload(false) frees the bundle itself once its assets are copied out, leaving those
            // loaded assets usable.
            loadReq.Data.assetBundle.Unload(false);

            _loadingPathQueue.Remove(downloadPath);
            _loadingBundleCount--;

            // With StorageType.None results stay only on the request; otherwise each asset present
            // under its result key is also stored with the request's version.
            if (request.StorageType != StorageType.None)
            {
                for (int i = 0; i < request.ObjectKeys.Length; i++)
                {
                    object data = request[request.ResPaths(i)];
                    if (data != null)
                    {
                        datasStorage.Add(request.ResPaths(i), data, request.Ver, request.StorageType);
                    }
                }

            }
        }

        public static void PrintStorage()
        {
            _datasStorage.Print();
        }
    }
}
