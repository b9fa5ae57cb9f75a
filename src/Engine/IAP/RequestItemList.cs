/*
 * Request and result object for one product-list query. The caller creates it with parameters and
 * a restore flag, then IAPManager.AskItemList fills in the status, the products and, when asked,
 * the restored transactions.
 */
using System.Collections.Generic;

namespace Engine.IAP
{
    /// <summary>
    /// 取得商品清單請求
    /// </summary>
    public class RequestItemList
    {
        public RequestItemList(object[] param, bool isDealRestoreProduct)
        {
            Param = param;
            // Status stays WAITING until AskItemList ends with SUCCESS, NO_ITEM or NOT_SUPPORT.
            Status = IAPItemListStatus.WAITING;
            IsDealRestoreProduct = isDealRestoreProduct;
        }

        /// <summary>
        /// 透過Client端呼叫商品清單傳遞要抓取商品列表需要的參數
        /// </summary>
        public object[] Param { get; private set; }

        /// <summary>
        /// 紀錄Client端取得商品清單的狀態
        /// </summary>
        public IAPItemListStatus Status { get; private set; }
        /// <summary>
        /// When false, AskItemList skips leftover purchases, and HasRestoreProduct is always false.
        /// </summary>
        public bool IsDealRestoreProduct { get; private set; }

        /// <summary>
        /// 回傳結果 (List內容會與Quabetix最上層的儲值頁面繫結，後續如果要調回傳數量可能要連帶修改程式)
        /// </summary>
        public List<IAPProductStruct> Result { get; private set; }

        /// <summary>
        /// Null until SetRestore. It holds only the leftover purchases whose verification ended in
        /// SUCCESS.
        /// </summary>
        public List<RequestTransaction> RestoreRequest { get; private set; }

        public bool HasRestoreProduct
        {
            get
            {
                // All three conditions must hold, so an empty restore list also counts as none.
                return IsDealRestoreProduct && RestoreRequest != null && RestoreRequest.Count > 0;
            }
        }
        /// <summary>
        /// 更新儲值取得狀態
        /// </summary>
        public void SetStatus(IAPItemListStatus status)
        {
            Status = status;
        }
        /// <summary>
        /// 更新商品資訊
        /// </summary>
        public void SetResult(List<IAPProductStruct> result)
        {
            Result = result;
        }

        public void SetRestore(List<RequestTransaction> restoreList)
        {
            RestoreRequest = restoreList;
        }
    }
}
