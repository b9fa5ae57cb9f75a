/*
 * Shows one carousel announcement image and acts on a tap. Direct-payment announcements buy the
 * product named by the announcement's value, and all others run the announcement's own action.
 */
using System.Collections;
using Common.Data;
using Common.Net;
using Engine.GameDatas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SourceCarouselItem : MonoBehaviour
{
    [Comment("公告內容", CommentType.Info)]
    public RawImage UIImg;

    private AnnouncementLobbyData _data;

    public void SetData(AnnouncementLobbyData data)
    {
        _data = data;

        //與Data綁在一起，不用再特別清除Textrue
        UIImg.texture = _data.Texture;
    }

    /// <summary>
    /// 直接購買
    /// </summary>
    private IEnumerator DirectPayment(string bundleId)
    {
        // Product data is refreshed first when IAPData reports that it needs updating; a bundle id
        // with no matching product does nothing.
        IAPData data = GameDatasManager.Get<IAPData>();
        if (data.IsUpdateData)
            yield return CoroutineV2.Single(IAPData.GetProductData()).Start();//更新商品服務器

        ProductData productData = data.GetProductData(bundleId);
        if (productData != null)//找到商品執行購買
            CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Carousel_Banner, productData)).Start();
    }

    public void OnClick()
    {
        switch (_data.Type)
        {
            case SingleAnnouncementData.AnnouncementType.DirectPayment:
                // Value is cast to the product's bundle id string.
                CoroutineV2.Single(DirectPayment((string)_data.Value)).Start();
                break;
            default:
                _data.OnRun();
                break;
        }
    }
}
