/*
 * Package sub-panel that loads package products from the server, filters and sorts them, and shows
 * them in an endless scroll view with an optional auto-advancing carousel. Open increments a
 * version counter and runs ShowProduct, and the panel is activated only if no later Open or Close
 * has changed the counter meanwhile; ShowProduct likewise drops its result when the counter
 * changed during the server wait. The scroll view calls UpdateMonthCardItem to bind each page to a
 * PaymentMonthCardObj, passing StopCarousel so a buy tap ends auto-scrolling. The carousel timer
 * is registered under this panel and removed on Close.
 */
using Common.Data;
using Common.Net;
using Common.Settings;
using Engine.GameDatas;
using HeavyDutyInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PaymentMonthCardPanel : PaymentSubPanel
{
    [Comment("無限卷軸", CommentType.Info)]
    public ScrollRectV2 ScrollRectPackage;

    [Comment("切頁點點", CommentType.Info)]
    public GameObject UIScrollPoint;

    private List<Common.Data.PackageProductData> _productDatas = new List<Common.Data.PackageProductData>();
    private int _currentIndex = 0;
    private int _openVersion = 0;

    public override void Open(object[] param = null)
    {
        // param[1] is the package ID to jump to, the second ShowData entry from
        // UIRequest_PaymentPanel; without params, -1 means no target.
        int id = param != null ? (int)param[1] : -1;

        int version = ++_openVersion;

        CoroutineV2.Serial(ShowProduct(id), CoroutineV2.Action(() => { if (version == _openVersion) gameObject.SetActive(true); })).Start();
    }

    public override void Close(object[] param = null)
    {
        _openVersion++;
        base.Close(param);
        ScrollRectPackage.itemCount = 0;
        TimerEx.RemoveTimer(this);
    }

    private IEnumerator ShowProduct(int id)
    {
        int version = _openVersion;

        // 關閉輪播圖
        UIScrollPoint.SetActive(false);

        // 取得伺服器上的商品
        var productDatas = new List<Common.Data.ProductData>();

        yield return CoroutineV2.Single(GameDatasManager.Get<Common.Data.IAPData>()
            .GetProductDataByServer(productDatas, PaymentType.Package)).Start();

        if (version != _openVersion)
            yield break;

        CreatePaymentMonthObjs(productDatas, id);

        // 打開輪播圖
        UIScrollPoint.SetActive(true);
    }

    private void CreatePaymentMonthObjs(List<Common.Data.ProductData> productDatas, int id)
    {
        _productDatas.Clear();

        _currentIndex = 0;

        for (var i = 0; i < productDatas.Count; i++)
        {
            var product = (Common.Data.PackageProductData) productDatas[i];

            // Skips expired products but keeps -1, for which the card shows no time row.
            if (product.AvailableSec <= 0 && product.AvailableSec != -1)
                continue;

            var info = CSSettingsV3.Shop.ShopPackage[product.ID];

            // Only settings rows with PageShow equal to 1 are listed.
            if (info.PageShow != 1)
                continue;

            _productDatas.Add(product);
        }

        // Products that are both available and buyable sort first, since true converts to 1 and
        // false to 0, then by ascending SortPiority.
        _productDatas = _productDatas.OrderByDescending(x => Convert.ToInt16(x.IsAvailable && x.IsBuyable))
            .ThenBy(x => x.SortPiority).ToList();

        ScrollRectPackage.itemCount = _productDatas.Count;

        // When the requested ID is in the list, the view jumps there and no carousel starts;
        // otherwise, with two or more items, the carousel starts at 0 and ticks every Fixed[1003]
        // interval.
        int index = _productDatas.FindIndex(x => x.ID == id);

        // 有指定跳到哪一個禮包
        if (id != -1 && index != -1)
        {
            ScrollRectPackage.ScrollToItem(index, false);
            _currentIndex = ScrollRectPackage.currentPageIndex;
        }
        else if (ScrollRectPackage.itemCount > 1)
        {
            ScrollRectPackage.ScrollToItem(_currentIndex, false);

            var loopTime = CSSettingsV3.Fixed[1003].Value;

            TimerEx.Countdown(this)
                .OnInterval(loopTime, x => { Carousel(); })
                .Start(loopTime);
        }
    }

    public void UpdateMonthCardItem(int pageIndex, GameObject obj)
    {
        var monthcard = obj.GetComponent<PaymentMonthCardObj>();

        monthcard.SetData(_productDatas[pageIndex], StopCarousel);
    }

    /// <summary>
    /// Wraps to 0 past the last item, scrolls with animation, then advances. The first tick scrolls
    /// to 0, where the view already is, so with 3 items the visible order is 0, 1, 2, 0.
    /// </summary>
    private void Carousel()
    {
        if (_currentIndex >= _productDatas.Count)
            _currentIndex = 0;

        ScrollRectPackage.ScrollToItem(_currentIndex, true);

        _currentIndex++;
    }

    public void StopCarousel()
    {
        TimerEx.RemoveTimer(this);
    }
}
