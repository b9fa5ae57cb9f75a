/*
 * Runs the coin tab of the payment screen. Open starts a server request that fills _allMoneys with
 * coin products, then sets the scroll list's item count to match. SetBox binds a row object to the
 * product at its index through PaymentCoinObj.SetData. The InfoContent, InfoUpDown,
 * InfoUpDownItemCon and InfoItemObj fields are shared by every row for the detail popup. OnClick
 * claims the hourly payment award behind an input mask.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Data;
using Common.Net;
using DG.Tweening;
using Engine;
using UnityEngine;
using System.Collections.Generic;
using System;
using Engine.Utility;
using UnityEngine.UI;
using System.Linq;
using Common.Settings;
using Common.Resource;
using Common.Settings.TablesV3;
using HeavyDutyInspector;
using Engine.GameDatas;
using Engine.IAP;
using Common;

public class PaymentCoinPanel : PaymentSubPanel
{
    [Comment("金幣飛動畫位置", CommentType.Info)]
    public GameObject CoinPointObj;
    [Comment("InfoContent", CommentType.Info)]
    public GameObject InfoContent;
    [Comment("InfoUpDown", CommentType.Info)]
    public GameObject[] InfoUpDown;
    [Comment("InfoUpDownItemCon", CommentType.Info)]
    public GameObject[] InfoUpDownItemCon;
    [Comment("InfoItemObj", CommentType.Info)]
    public GameObject InfoItemObj;

    [Comment("金幣選單", CommentType.Info)]
    public ScrollRectV2 List;
    /// <summary>
    /// Filled by the server request; SetBox casts entries to MoneyProductData, so every entry must
    /// be of that type.
    /// </summary>
    List<ProductData> _allMoneys = new List<ProductData>();

    public override void Open(object[] param = null)
    {
        CoroutineV2.Single(ShowProduct()).Start();

        gameObject.SetActive(true);
        // The shared detail popup starts closed on each open.
        InfoContent.SetActive(false);
    }

    private IEnumerator ShowProduct()
    {
        _allMoneys.Clear();
        // List and count are cleared before awaiting the server so old rows are not bound to a
        // stale index meanwhile.
        List.itemCount = 0;

        yield return CoroutineV2.Single(GameDatasManager.Get<IAPData>().GetProductDataByServer(_allMoneys, PaymentType.Coin)).Start();
        
        List.itemCount = _allMoneys.Count;
        // With no products the list is hidden rather than shown empty.
        if (List.itemCount > 0)
        {
            List.gameObject.SetActive(true);
            List.ScrollToItem(0f, false);
        }
        else
        {
            List.gameObject.SetActive(false);
        }
    }

    public void SetBox(int index, GameObject go)
    {
        go.GetComponent<PaymentCoinObj>().SetData(this, index, (MoneyProductData)_allMoneys[index]);
    }

    public void OnClick()
    {
        // The mask blocks input from before the award request until after it ends; CoinPointObj,
        // the coin-fly position, is passed to GetAward.
        CoroutineV2.Serial(
            CoroutineV2.Action(() => { MainControl.Instance.ShowMask(MainControl.MaskType.Empty); }),
            HourAwardData_Payment.GetAward(CoinPointObj),
            CoroutineV2.Action(() => { MainControl.Instance.HideMask(MainControl.MaskType.Empty); }, 0)
                    ).Start();
    }
}
