/*
 * Shows one lobby announcement image and reacts to a tap on it. SetData stores the item and shows
 * its texture, and it must run before OnClick. A tap either runs the announcement's own action or,
 * for direct-payment announcements, buys the product whose bundle id is stored as the announcement
 * value.
 */
using HeavyDutyInspector;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Engine.GameDatas;
using Common.Data;
using Common.Settings;
using Common.Net;
using Common;

public class LobbyADScroller : MonoBehaviour {

    #region Unity Propperty

    /// <summary>
    /// 公告內容
    /// </summary>
    [Comment("公告內容", CommentType.Info)]
    public RawImage UIImg;

    #endregion

    #region Variable
    /// <summary>
    /// 公告資料
    /// </summary>
    ADScrollerItem _data;

    #endregion

    #region Public Function

    /// <summary>
    /// 設定資料
    /// </summary>
    public void SetData(ADScrollerItem data)
    {
        _data = data;

        UIImg.texture = _data.Data.Texture;
    }

    /// <summary>
    /// 直接儲值
    /// </summary>
    IEnumerator DirectPayment(string bundleId)
    {
        // Product data is refreshed first when the IAP data marks it for update, so the lookup
        // below sees current products.
        IAPData data = GameDatasManager.Get<IAPData>();

        // show前還是要先更新資料唷
        if (data.IsUpdateData)
        {
            yield return CoroutineV2.Single(IAPData.GetProductData()).Start();
        }

        ProductData productData = data.GetProductData(bundleId);

        // When no product matches the bundle id, nothing is bought and the tap has no effect.
        if (productData != null)
        {
            CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Main_Banner, productData)).Start();
        }
    }
    #endregion

    /// <summary>
    /// 按下這個公告
    /// </summary>
    public void OnClick()
    {
        switch (_data.Data.Type)
        {
            case SingleAnnouncementData.AnnouncementType.DirectPayment:
                // Value is cast to string, so a direct-payment announcement must carry its bundle
                // id as a string.
                CoroutineV2.Single(DirectPayment((string)_data.Data.Value)).Start();
                break;

            default:
                _data.Data.OnRun();
                break;
        }
    }
}
