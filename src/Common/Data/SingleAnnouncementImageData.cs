/*
 * Adds an image to an announcement. The constructor prefixes the relative url with the
 * announcement path for the logged-in server type. GetTexture downloads the image once and keeps
 * it, ClearTexture drops it, and ParallelGetTextures loads a list in batches of five concurrent
 * downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Engine.Loader;
using Engine.GameDatas;
using UnityEngine;

namespace Common.Data
{
public abstract class SingleAnnouncementImageData : SingleAnnouncementData
{
    public SingleAnnouncementImageData(string url, AnnouncementType type, Json value) 
        :base(type, value) {
        Url = Config.AnnouncementPath(GameDatasManager.Get<LoginData>().ServerType) + url;
        Texture = null;
    }
    /// <summary>
    /// 本次開啟的廣告URL
    /// </summary>
    public string Url { private set; get; }

    public Texture2D Texture { private set; get; }

    #region --------------載入廣告資料--------------
    public IEnumerator GetTexture() {
        // A loaded texture is not fetched again; a failed download leaves Texture null, so a later
        // call tries again.
        if (Texture == null) {
            var wwwReq = new WWWRequest(Url);
            yield return wwwReq.Start();
            if(wwwReq.Data != null && wwwReq.Data.texture != null) {
                Texture = wwwReq.Data.texture;
            }
        }
    }

    /// <summary>
    /// 釋放廣告資料
    /// </summary>
    public void ClearTexture() {
        Texture = null;
    }

    /// <summary>
    /// 多線程載入廣告資料
    /// </summary>
    /// <param name="temp">名單</param>
    public static IEnumerator ParallelGetTextures<T>(List<T> temp) 
        where T : SingleAnnouncementImageData {
        int NUM = 5;
        int startIndex = 0, endIndex = NUM;
        // With 12 items the batches cover indexes 0-4, 5-9 and 10-11, and each batch finishes
        // before the next starts.
        while (startIndex < temp.Count) {
            var routines = new List<IEnumerator>();
            for (int a = startIndex; a < endIndex; a++) {
                if(a < temp.Count) {
                    routines.Add(temp[a].GetTexture());
                }
            }
            yield return CoroutineV2.Parallel(routines).Start();
            startIndex = endIndex;
            endIndex += NUM;
        }
    }
    #endregion --------------載入廣告資料--------------
}
}
