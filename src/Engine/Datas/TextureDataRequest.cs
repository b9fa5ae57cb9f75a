/*
 * Texture request: it keeps the base ResPath and DownloadPath and turns a finished LoadRequest
 * into its texture, or into null when the load produced no data.
 */
using UnityEngine;
using Engine.Loader;

namespace Engine.Datas
{
    /// <summary>
    /// 下載單張貼圖的請求 (DatasManager.Load): 先找儲存區/Resources, 沒有再從網路下載
    /// </summary>
    public class TextureDataRequest : BaseDataRequest
    {
        public TextureDataRequest(string key, int ver)
            : base(key, ver)
        {
        }

        public override object GetData(LoadRequest request)
        {
            if (request.Data == null)
            {
                return null;
            }
            return request.Data.texture;
        }

        public override System.Type GetDataType()
        {
            return typeof(Texture2D);
        }
    }
}
