using Engine.IAP;
using System.Collections;
using System.Collections.Generic;
using Engine.Datas;

/// <summary>
/// Game-side half of the IAP flow. IAPManager calls every member here, and each throws
/// NotSupportedException unless a subclass overrides it.
/// </summary>
public abstract class BaseIAPGameHandler
{
    /// <summary>
    /// 實作底層的IAPHander
    /// </summary>
    protected BaseIAPGameHandler()
    {
    }

    /// <summary>
    /// 取得Server商品清單 需要被複寫
    /// </summary>
    public virtual string[] GetRequestServerProductIds()
    {
        throw new System.NotSupportedException("取得Server商品開放清單 需要被複寫");
    }

    /// <summary>
    /// 請求商品清單API(Step 1) 向Server請求開放商品清單 需要被複寫
    /// </summary>
    public virtual IEnumerator AskServerItemList(RequestItemList request)
    {
        throw new System.NotSupportedException("請求商品清單API(Step 1)請求Server開放商品清單 需要被複寫");
    }

    /// <summary>
    /// 請求商品清單API(Step 2) 依照第三方回傳的商品細節與遊戲取得的商品細節 分析出商品清單 需要被複寫
    /// </summary>
    public virtual List<IAPProductStruct> AnalyseProductList(object[] param, RequestProduct request)
    {
        throw new System.NotSupportedException("請求商品清單API(Step 2)分析商品清單 需要被複寫");
    }

    /// <summary>
    /// 請求儲值API(Step 1) 第三方購買成功 需要被複寫
    /// </summary>
    public virtual IEnumerator VerifyReciept(RequestTransaction request)
    {
        // Leave request.VerifiedState at WAITTING to keep the purchase unconsumed for a later
        // retry. Any other state makes IAPManager consume it.
        throw new System.NotSupportedException("請求儲值API(Step 1) 需要被複寫");
    }
}
