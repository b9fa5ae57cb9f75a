using System.Collections;
using System.Collections.Generic;
using Common.Net;
using Common.Net.Internal;
using Engine.IAP;
using EngineU5.NetManagerV2;

/// <summary>
/// 遊戲端的儲值流程實作 (IAPManager.Initialize 時交給底層)
/// 1. 向遊戲Server取得開放的商品清單 (purchase.list)
/// 2. 以第三方商店回傳的商品細節對上Server的商品資訊，整理出遊戲要用的商品清單
/// 3. 第三方購買成功後，把收據交給遊戲Server驗證並發放道具 (purchase.receipt)
/// </summary>
public class CSIAPGameHandler : BaseIAPGameHandler
{
    /// <summary>
    /// Server開放的商品
    /// key: 商品ID(商店的BundleId，即商城表的 Product 欄)
    /// value: 商品額外訊息 [表格id, ...]，由 ProductData / XXXProductData.SetData 讀取
    /// </summary>
    private readonly Dictionary<string, Json> _serverProducts = new Dictionary<string, Json>();

    public CSIAPGameHandler() : base()
    {
    }

    /// <summary>
    /// 要向第三方商店查詢的商品ID (= Server開放的商品)
    /// </summary>
    public override string[] GetRequestServerProductIds()
    {
        string[] ids = new string[_serverProducts.Count];
        _serverProducts.Keys.CopyTo(ids, 0);
        return ids;
    }

    /// <summary>
    /// (Step 1) 向Server請求開放商品清單
    /// purchase.list 回傳 { "商品ID": [表格id, ...], ... }
    /// </summary>
    public override IEnumerator AskServerItemList(RequestItemList request)
    {
        _serverProducts.Clear();

        Purchase_ListRequest req = new Purchase_ListRequest();
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

        CasinoResponse result = req.Result;
        if (result != null && result.IsValid)
        {
            foreach (KeyValuePair<string, Json> pair in result.Data)
            {
                _serverProducts[pair.Key] = pair.Value;
            }
            DebugEx.Log("[儲值]取得Server開放商品共", _serverProducts.Count, "筆");
        }
        else
        {
            DebugEx.LogWarning("[儲值]取得Server開放商品清單失敗 Status:", result == null ? -1 : result.Status);
        }
    }

    /// <summary>
    /// (Step 2) 第三方商店有上架且Server有開放的商品，才是遊戲要顯示的商品
    /// </summary>
    public override List<IAPProductStruct> AnalyseProductList(object[] param, RequestProduct request)
    {
        List<IAPProductStruct> products = new List<IAPProductStruct>();

        if (!request.IsSucceed)
        {
            DebugEx.LogWarning("[儲值]第三方商品清單取得失敗:", request.Error);
            return products;
        }

        foreach (IAPProductStruct product in request.ProductStruct)
        {
            Json info;
            if (_serverProducts.TryGetValue(product.Id, out info))
            {
                product.SetInfo(info);
                products.Add(product);
            }
            else
            {
                DebugEx.LogWarning("[儲值]Server沒有開放的商品 [", product.Id, "]");
            }
        }

        return products;
    }

    /// <summary>
    /// (Step 3) 第三方購買成功，把收據交給Server驗證
    /// 驗證成功才發放道具；沒有收到Server回應則維持WAITTING，不註銷商品留待補單
    /// </summary>
    public override IEnumerator VerifyReciept(RequestTransaction request)
    {
        IAPTransactionStruct transaction = request.TransactionStruct;
        if (transaction == null)
        {
            DebugEx.LogWarning("[儲值]沒有交易資料可驗證 [", request.RequestTransactionId, "]");
            request.SetVerifiedState(TransactionVerifyState.STORE_FAILED);
            yield break;
        }

        Purchase_VerifyRequest req = new Purchase_VerifyRequest(transaction.PlatformType, transaction.Receipt);
        yield return NetManager<CasinoConnector, CasinoRequest, CasinoResponse>.SendAsync(req);

        CasinoResponse result = req.Result;
        if (result == null)
        {
            DebugEx.LogWarning("[儲值]Server驗證沒有回應，留待補單 [", transaction.ProductId, "]");
            request.SetVerifiedState(TransactionVerifyState.WAITTING);
        }
        else if (result.IsValid)
        {
            DebugEx.Log("[儲值]Server驗證成功 [", transaction.ProductId, "]");
            request.ServerResult = result.Data;
            request.SetVerifiedState(TransactionVerifyState.SUCCESS);
        }
        else
        {
            DebugEx.LogWarning("[儲值]Server驗證失敗 [", transaction.ProductId, "] Status:", result.Status);
            request.VerifiedErrorState = result.Status;
            request.SetVerifiedState(TransactionVerifyState.VERIFY_FAILED);
        }
    }
}
