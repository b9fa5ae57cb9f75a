using Common.Data;
using UnityEngine;

/// <summary>
/// 公告(蓋台廣告)的自訂內容: 可連續性蓋台廣告(MultipleDirectPayment)依種類建立的商品內容物件.
/// 點選購買時通知上層的 LobbyAnnouncementPanel (OnResultMessage_MultipleDirectPayment).
/// </summary>
public class BaseAnnouncementPanelObj : MonoBehaviour
{
    /// <summary>
    /// 自訂內容的種類 (資源: prefabs/UI/Announcement/AnnouncementPanelObj_種類)
    /// </summary>
    public enum Type
    {
        Normal,
    }

    /// <summary>
    /// 商品
    /// </summary>
    public ProductData ProductData { get; private set; }

    /// <summary>
    /// 公告的參數
    /// </summary>
    public Json Param { get; private set; }

    /// <summary>
    /// 設定內容
    /// </summary>
    public virtual void SetData(ProductData productData, Json param)
    {
        ProductData = productData;
        Param = param;
    }

    /// <summary>
    /// 點選購買
    /// </summary>
    public void OnClick_Buy()
    {
        SendMessageUpwards("OnResultMessage_MultipleDirectPayment", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 在 parent 下建立種類 type 的自訂內容
    /// </summary>
    public static BaseAnnouncementPanelObj Create(GameObject parent, Type type, ProductData productData, Json param)
    {
        var source = Resources.Load<GameObject>("prefabs/UI/Announcement/AnnouncementPanelObj_" + type);
        if (source == null)
        {
            DebugEx.LogError("找不到公告自訂內容: ", type);
            return null;
        }

        var obj = parent.ExAddChild(source).GetComponent<BaseAnnouncementPanelObj>();
        if (obj != null)
        {
            obj.SetData(productData, param);
        }
        return obj;
    }
}
