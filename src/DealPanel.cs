/*
 * DealPanel shows a limited-time deal and loads its ad image, reading the deal, its shop row and
 * its IAP package product. On awake it subscribes to DealData's update and time events, and it
 * unsubscribes when destroyed. Before showing, it fills in the amount, the VP bonus and the price,
 * and shows the discount widgets only when the row has a positive Promotional value. It then waits
 * for the matching ad image to load. Each time event refreshes the countdown or closes the panel,
 * and a verified purchase marks the deal as bought.
 */
using Common.Net;
using Common.Settings;
using static Common.Settings.TablesV3.ShopTable;
using Common.Data;
using Engine.GameDatas;
using Engine.IAP;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

public class DealPanel : UIPanel
{
    /// <summary>
    /// 廣告圖
    /// </summary>
    [Comment("廣告圖片", CommentType.Info)]
    public RawImage UIImg;
    /// <summary>
    /// 特價百分比
    /// </summary>
    [Comment("特價百分比", CommentType.Info)]
    public Text UIPercent;
    /// <summary>
    /// 本來價格
    /// </summary>
    [Comment("舊價格", CommentType.Info)]
    public Text UIOldMoney;
    /// <summary>
    /// 本來價格上的橫線
    /// </summary>
    [Comment("舊價格橫線", CommentType.Info)]
    public GameObject OldMoneylineObj;
    /// <summary>
    /// 現在價格
    /// </summary>
    [Comment("新價格", CommentType.Info)]
    public Text UINewMoney;
    /// <summary>
    /// 剩餘時間
    /// </summary>
    [Comment("剩餘時間", CommentType.Info)]
    public Text UITime;
    /// <summary>
    /// VP點數
    /// </summary>
    [Comment("VP點數", CommentType.Info)]
    public Text UIVP;
    /// <summary>
    /// 商品價格
    /// </summary>
    [Comment("商品價格", CommentType.Info)]
    public Text UIPrice;

    /// <summary>
    /// 購買鈕
    /// </summary>
    [Comment("購買鈕", CommentType.Info)]
    public GameObject BtnBuy;


    #region UIPanel
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ImplementAwake()
    {
        base.ImplementAwake();

        // These subscriptions are removed in ImplementDestroy, so any callback added here must
        // also be removed there.
        DealData.Event.AddCallback(UpdateDealType.UpdateDeal, UpdateDeal);
        DealData.Event.AddCallback(UpdateDealType.UpdateTime, UpdateTime);
    }
    /// <summary>
    /// 準備跳UI，在Init之後，ShowStart之前執行
    /// </summary>
    /// <param name="showData"></param>
    /// <returns></returns>
    protected override IEnumerator ImplementReadyShow(object[] showData)
    {
        DealData data = GameDatasManager.Get<DealData>();
        // Each lookup feeds the next: the deal ID selects the Deal row, the row's Product gives
        // the package product, and that product's ID gives the ShopPackage row.
        DealTable.Row row = CSSettingsV3.Shop.Deal[data.ID];
        PackageProductData productData = GameDatasManager.Get<IAPData>().GetProductData(row.Product) as PackageProductData;
        ShopPackageTable.Row roePackage = CSSettingsV3.Shop.ShopPackage[productData.ID];
        UINewMoney.text = productData.FirstGoldNum.ExFormatNumberWithComma();
        // The VP bonus is the third element of the package's Item2, cast to int and prefixed with
        // "+ ".
        UIVP.text = ("+ " + ((int)roePackage.Item2[2]).ExFormatNumberWithComma());
        // In debug IAP mode the price comes from the table with a "$" added; otherwise the
        // product's own Price string is shown as given.
        UIPrice.text = IAPManager.IsDebug ? "$" + roePackage.Price.ExFormatNumberWithComma() : productData.Price;

        if (row.Promotional > 0)
        {
            UIPercent.gameObject.SetActive(true);
            UIOldMoney.gameObject.SetActive(true);
            OldMoneylineObj.SetActive(true);
            UIPercent.text = row.Promotional + "%";
            // The pre-discount figure divides the current amount by Promotional/100 and then
            // rounds it.
            UIOldMoney.text = (productData.FirstGoldNum / (row.Promotional / 100)).ExRound().ExFormatNumberWithComma();
            // The strike-through line is scaled to the text length, at 0.09 per character; for
            // example, "2,000" has 5 characters and gives an x scale of 0.45.
            OldMoneylineObj.transform.localScale = new Vector2(UIOldMoney.text.Length * 0.09f, 1);

            // The sale flag 1 selects the "_1" ad image variant, and the panel waits for that
            // image before it is shown.
            yield return CoroutineV2.Single(LoadAd(row.Ad, row.Ver, 1)).Start();
        }
        else
        {
            UIPercent.gameObject.SetActive(false);
            UIOldMoney.gameObject.SetActive(false);
            OldMoneylineObj.SetActive(false);

            yield return CoroutineV2.Single(LoadAd(row.Ad, row.Ver, 0)).Start();
        }
        // The countdown stays hidden until the first UpdateTime event supplies a positive
        // remaining time.
        UITime.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刪除時
    /// </summary>
    protected override void ImplementDestroy()
    {
        base.ImplementDestroy();
        DealData.Event.RemoveCallback(UpdateDealType.UpdateDeal, UpdateDeal);
        DealData.Event.RemoveCallback(UpdateDealType.UpdateTime, UpdateTime);
    }
    #endregion UIPanel
    #region Updata
    void UpdateDeal(object[] param = null)
    {

    }

    void UpdateTime(object[] param = null)
    {
        int remainingTime = GameDatasManager.Get<DealData>().Time;
        // Once the remaining time is zero or less, the panel closes itself instead of showing the
        // countdown.
        if (remainingTime > 0)
        {
            UITime.text = remainingTime.ExFormatTimeHHMMSS();
            UITime.gameObject.SetActive(true);
        }
        else
        {
            Close();
        }

    }

    /// <summary>
    /// 下載廣告圖
    /// </summary>
    IEnumerator LoadAd(int adid, int ver, int isSale)
    {
        string path = "images/Other/Deal/";
        // The image name combines the ad id and the sale flag, uses a "Portrait" form in portrait
        // layout, and is resolved through LanguageMethod.GetImgPath.
        var name = !MainControl.Instance.IsPortrait ? LanguageMethod.GetImgPath(string.Format("Deal_{0}_{1}", adid, isSale)) : LanguageMethod.GetImgPath(string.Format("Deal_Portrait_{0}_{1}", adid, isSale));
        BundleDataRequest req = new BundleDataRequest(path + name, ver, name);
        req.StorageType = Engine.Datas.StorageType.Not;
        return Engine.Datas.DatasManager.Load(req, () =>
        {
            // The texture is assigned only in the completion callback, after the request's
            // MainData has been loaded.
            UIImg.texture = (Texture)req.MainData;
        });
    }
    #endregion Updata
    #region UIControl

    /// <summary>
    /// 按下購買鈕
    /// </summary>
    public void OnClick_Enter()
    {
        DealData data = GameDatasManager.Get<DealData>();
        ProductData productData = GameDatasManager.Get<IAPData>().GetProductData(CSSettingsV3.Shop.Deal[data.ID].Product);
        // If no product is found, the click does nothing.
        if (productData != null)
        {
            CoroutineV2.Single(IAPData.Purchase(Ftue_IapRequest.FtuePage.Deal, productData, (x) =>
            {
                // Only a SUCCESS verification state marks the deal as bought and closes the panel;
                // any other state leaves the panel open.
                if (x.VerifiedState == TransactionVerifyState.SUCCESS)
                {
                    data.IsBuy = true;
                    Close();
                }
            })).Start();
        }
    }

    /// <summary>
    /// 按取消鈕
    /// </summary>
    public void OnClick_Cancel()
    {
        Close();
    }
    #endregion UIControl
    #region Func


    /// <summary>
    /// 產生ui物件
    /// </summary>
    public static IEnumerator ShowUI(GameObject parent)
    {
        // When DealType is 2, no panel is created, and an EmptyRoutine is returned so callers can
        // still yield on the result.
        if (GameDatasManager.Get<DealData>().DealType != 2)
        {
            UIRequest ui = new UIRequest_DealPanel();
            return CoroutineV2.Single(UIManager.Instance.CreateThenShow(parent, ui));
        }
        else
        {
            return new EmptyRoutine();
        }

    }
    #endregion Func
}
