using System;
using Engine.Datas;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image / RawImage 的擴充方法 類
/// </summary>
public static class ImageExtension
{
    /// <summary>
    /// 設定圖片, setNativeSize 為 true 時調整為圖片原始大小
    /// </summary>
    public static void ExSetSprite(this Image image, Sprite sprite, bool setNativeSize = true)
    {
        if (image == null)
        {
            return;
        }

        image.sprite = sprite;
        if (setNativeSize && sprite != null)
        {
            image.SetNativeSize();
        }
    }

    /// <summary>
    /// 設定貼圖: 先找 Resources, 沒有時從 Bundle 下載 (見 ExSetTextureFromBundle)
    /// </summary>
    public static void ExSetTexture(this RawImage image, string path, int version = 0, StorageType storageType = StorageType.WeakSave, Action onComplete = null)
    {
        if (image == null || string.IsNullOrEmpty(path))
        {
            return;
        }

        var texture = Resources.Load<Texture>(path);
        if (texture != null)
        {
            image.texture = texture;
            if (onComplete != null)
            {
                onComplete();
            }
            return;
        }

        image.ExSetTextureFromBundle(path, version, storageType, onComplete);
    }

    /// <summary>
    /// 從 Bundle 讀取貼圖 (Bundle 路徑為 path, 物件名稱為 path 的最後一段), 讀完後設定到 image 並呼叫 onComplete
    /// </summary>
    public static void ExSetTextureFromBundle(this RawImage image, string path, int version = 0, StorageType storageType = StorageType.WeakSave, Action onComplete = null)
    {
        if (image == null || string.IsNullOrEmpty(path))
        {
            return;
        }

        string name = path.Substring(path.LastIndexOf('/') + 1);
        var request = new BundleDataRequest(path, version, new string[] { name });
        request.StorageType = storageType;

        CoroutineV2.Single(DatasManager.Load(request, () =>
        {
            var texture = request.MainData as Texture;
            if (texture != null && image != null)
            {
                image.texture = texture;
            }
            if (onComplete != null)
            {
                onComplete();
            }
        })).Start(image);
    }
}
